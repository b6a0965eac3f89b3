using Sugar.Tasks.GeneralTasks;

namespace Sugar.Tasks
{
    /// <summary>
    /// Trigger numbers named after the stage a room reaches: a room that is built activates the
    /// general tasks waiting for its room type, each task it completes those waiting for its level.
    /// </summary>
    public static class ActivationStage
    {
        public const int Yes = GeneralTriggerTypes.RoomType;
        public const int Completed = GeneralTriggerTypes.RoomLevel;
    }
}
