using ProtoBuf;

namespace Sugar.Tasks.GeneralTasks
{
    /// <summary>
    /// Tool data of one general-task objective. The data enables one check with its Enabled flag;
    /// generalFlags names that check. Count is how many matching events complete the objective.
    /// </summary>
    [ProtoContract(ImplicitFields = ImplicitFields.None)]
    public class GeneralObjectiveData
    {
        [ProtoMember(1)]
        public int Index { get; set; }
        [ProtoMember(2)]
        public int Count { get; set; }
        [ProtoMember(3)]
        public int RequiredCount { get; set; }
        [ProtoMember(4)]
        public string Description { get; set; }
        [ProtoMember(5)]
        public bool IsComplete { get; set; }

        [ProtoMember(6)]
        public bool NpcArrivalEnabled { get; set; }
        [ProtoMember(7)]
        public string NpcArrival { get; set; }

        [ProtoMember(8)]
        public bool RoomLevelEnabled { get; set; }
        [ProtoMember(9)]
        public int RoomLevel { get; set; }

        [ProtoMember(10)]
        public bool RoomTypeEnabled { get; set; }
        [ProtoMember(11)]
        public string RoomType { get; set; }

        [ProtoMember(12)]
        public bool PlayerLevelEnabled { get; set; }
        [ProtoMember(13)]
        public int PlayerLevel { get; set; }

        [ProtoMember(14)]
        public bool PlayerPrestigeEnabled { get; set; }
        [ProtoMember(15)]
        public int PlayerPrestige { get; set; }

        [ProtoMember(16)]
        public int PlotUnlocked { get; set; }

        [ProtoMember(17)]
        public bool QuestCompletedEnabled { get; set; }
        [ProtoMember(18)]
        public string QuestCompleted { get; set; }

        [ProtoMember(19)]
        public bool VisitRandomCastle { get; set; }
        [ProtoMember(20)]
        public bool VisitFriendsCastle { get; set; }

        [ProtoMember(21)]
        public bool RoomTaskCompletedEnabled { get; set; }
        [ProtoMember(22)]
        public string RoomTaskCompleted { get; set; }

        [ProtoMember(23)]
        public bool CollectedWoodEnabled { get; set; }
        [ProtoMember(24)]
        public int CollectedWood { get; set; }

        [ProtoMember(25)]
        public bool PlotUnlockedEnabled { get; set; }
        [ProtoMember(26)]
        public bool VisitRandomCastleEnabled { get; set; }
        [ProtoMember(27)]
        public bool VisitFriendsCastleEnabled { get; set; }
        [ProtoMember(28)]
        public bool FacebookEnabled { get; set; }
        [ProtoMember(29)]
        public bool TwitterEnabled { get; set; }
        [ProtoMember(30)]
        public bool InstagramEnabled { get; set; }
        [ProtoMember(31)]
        public bool RateUsEnabled { get; set; }

        /// <summary>
        /// The first enabled check in flag order, None when no check is enabled.
        /// </summary>
        public GeneralObjectiveFlag generalFlags
        {
            get
            {
                if (NpcArrivalEnabled) return GeneralObjectiveFlag.NpcArrival;
                if (RoomLevelEnabled) return GeneralObjectiveFlag.RoomLevel;
                if (RoomTypeEnabled) return GeneralObjectiveFlag.RoomType;
                if (PlayerLevelEnabled) return GeneralObjectiveFlag.PlayerLevel;
                if (PlayerPrestigeEnabled) return GeneralObjectiveFlag.PlayerPrestige;
                if (PlotUnlockedEnabled) return GeneralObjectiveFlag.PlotsUnlocked;
                if (QuestCompletedEnabled) return GeneralObjectiveFlag.QuestCompleted;
                if (VisitRandomCastleEnabled) return GeneralObjectiveFlag.VisitRandomCastle;
                if (VisitFriendsCastleEnabled) return GeneralObjectiveFlag.VisitFriendsCastle;
                if (RoomTaskCompletedEnabled) return GeneralObjectiveFlag.RoomTaskCompleted;
                if (CollectedWoodEnabled) return GeneralObjectiveFlag.CollectedWood;
                if (FacebookEnabled) return GeneralObjectiveFlag.Facebook;
                if (TwitterEnabled) return GeneralObjectiveFlag.Twitter;
                if (InstagramEnabled) return GeneralObjectiveFlag.Instagram;
                if (RateUsEnabled) return GeneralObjectiveFlag.RateUs;
                return GeneralObjectiveFlag.None;
            }
        }
    }
}
