/*
 * String names of the two quest types, Knight and Merchant.
 */
namespace Sugar.Quests
{
    public static class QuestType
    {
        public const string Knight = "Knight";
        public const string Merchant = "Merchant";
    }
}
