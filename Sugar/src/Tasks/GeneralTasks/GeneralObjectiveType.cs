namespace Sugar.Tasks.GeneralTasks
{
    /// <summary>
    /// Kinds of event that activate general tasks, valued as their GeneralTriggerTypes numbers.
    /// </summary>
    public enum GeneralObjectiveType
    {
        Level = GeneralTriggerTypes.PlayerLevel
    }
}
