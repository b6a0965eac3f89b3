/*
 * Time unit names as strings, the same four values QuestDurationUnits holds.
 */
namespace Sugar.Quests
{
    public static class TimeUnits
    {
        public const string Seconds = "Seconds";
        public const string Minutes = "Minutes";
        public const string Hours = "Hours";
        public const string Days = "Days";
    }
}
