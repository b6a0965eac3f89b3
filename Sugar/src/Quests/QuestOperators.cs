/*
 * Comparison operators kept as symbol text, such as ">=" for GreaterOrEqual.
 */
namespace Sugar.Quests
{
    public static class QuestOperators
    {
        public const string Equal = "=";
        public const string Greater = ">";
        public const string GreaterOrEqual = ">=";
        public const string Less = "<";
        public const string LessOrEqual = "<=";
    }
}
