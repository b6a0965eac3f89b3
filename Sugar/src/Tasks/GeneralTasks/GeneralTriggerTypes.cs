namespace Sugar.Tasks.GeneralTasks
{
    /// <summary>
    /// These trigger numbers are separate from the values of GeneralObjectiveFlag.
    /// </summary>
    public static class GeneralTriggerTypes
    {
        public const int NpcArrival = 0;
        public const int RoomType = 1;
        public const int RoomLevel = 2;
        /// <summary>
        /// GeneralTaskCompleted has no matching GeneralObjectiveFlag.
        /// </summary>
        public const int GeneralTaskCompleted = 3;
        public const int PlayerLevel = 4;
        public const int PlayerPrestige = 5;
        public const int PlotsUnlocked = 6;
        public const int QuestCompleted = 7;
        public const int RoomTaskCompleted = 8;
        /// <summary>
        /// Sets no trigger field: the triggers read the completed quests themselves.
        /// </summary>
        public const int QuestsCompleted = 9;
    }

}
