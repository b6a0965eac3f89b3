/*
 * Reward amounts for finishing a quest: standard and premium currency, experience and an optional
 * item name.
 */
namespace Sugar.Quests
{
    public class QuestCompletionReward
    {
        /// <summary>
        /// ItemName starts as this value instead of null, so comparing against it is how "no item"
        /// is told apart.
        /// </summary>
        public const string NO_ITEM = "no_item";

        public QuestCompletionReward()
        {
            ItemName = NO_ITEM;
        }

        public int StandardCurrency
        {
            get;
            set;
        }

        public int PremiumCurrency
        {
            get;
            set;
        }

        public int Experience
        {
            get;
            set;
        }

        public string ItemName
        {
            get;
            set;
        }
    }
}
