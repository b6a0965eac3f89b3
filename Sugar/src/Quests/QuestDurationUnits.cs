using ProtoBuf;

namespace Sugar.Quests
{
    /// <summary>
    /// Protobuf stores the numeric value, so do not reorder these members.
    /// </summary>
    [ProtoContract]
    public enum DurationUnits
    {
        Seconds,
        Minutes,
        Hours,
        Days,
        // The serializer writes Turns as the default, unwritten unit, so it shares 0 with Seconds.
        Turns = 0,
        Weeks = 4
    }

    /// <summary>
    /// The constants match the DurationUnits member names.
    /// </summary>
    public static class QuestDurationUnits
    {
        public const string Seconds = "Seconds";
        public const string Minutes = "Minutes";
        public const string Hours = "Hours";
        public const string Days = "Days";
    }
}
