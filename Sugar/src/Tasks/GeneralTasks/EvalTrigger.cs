namespace Sugar.Tasks.GeneralTasks
{
    /// <summary>
    /// Slot of each trigger in GeneralTaskTriggers.TriggersResult, in the order its constructor lists.
    /// </summary>
    public enum EvalTrigger
    {
        NpcArrival,
        RoomType,
        RoomLevel,
        GeneralTaskCompleted,
        PlayerLevel,
        PlayerPrestige,
        PlotUnlocked,
        QuestCompleted,
        RoomTaskCompleted
    }
}
