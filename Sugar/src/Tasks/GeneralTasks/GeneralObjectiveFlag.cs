/*
 * Task objective kinds as a serialized enum whose values come from position, with None at 0.
 * Reordering members changes stored numbers. NpcArrival is 1 here but 0 in GeneralTriggerTypes.
 */
using ProtoBuf;

namespace Sugar.Tasks.GeneralTasks
{
    [ProtoContract]
    public enum GeneralObjectiveFlag
    {
        None,
        NpcArrival,
        RoomLevel,
        RoomType,
        PlayerLevel,
        PlayerPrestige,
        PlotsUnlocked,
        QuestCompleted,
        VisitRandomCastle,
        VisitFriendsCastle,
        RoomTaskCompleted,
        CollectedWood,
        Facebook,
        Twitter,
        Instagram,
        RateUs
    }
}
