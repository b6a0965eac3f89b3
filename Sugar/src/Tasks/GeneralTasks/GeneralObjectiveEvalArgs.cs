namespace Sugar.Tasks.GeneralTasks
{
    /// <summary>
    /// What just happened in the game, as the values a general objective's data is checked
    /// against; the sender sets only the fields of its own event.
    /// </summary>
    public class GeneralObjectiveEvalArgs
    {
        public string NpcArrival { get; set; }
        public string RoomType { get; set; }
        public int RoomLevel { get; set; }
        public int PlayerLevel { get; set; }
        public int PlayerPrestige { get; set; }
        public int PlotUnlocked { get; set; }
        public string QuestCompleted { get; set; }
        public string RoomTaskCompleted { get; set; }
        public int CollectedWood { get; set; }
        public bool VisitRandomCastle { get; set; }
        public bool VisitFriendsCastle { get; set; }
        public bool Facebook { get; set; }
        public bool Twitter { get; set; }
        public bool Instagram { get; set; }
        public bool RateUs { get; set; }
    }
}
