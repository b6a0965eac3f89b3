using Sugar.Quests;
using Sugar.UI.Quests;
using UnityEngine;
using UnityEngine.UI;

namespace Sugar.UI.RedeemQuest
{
    /// <summary>
    /// Shows a finished quest's reward and pays it on claim. The knight item, knight no-item and
    /// trade route forms are the same script on three prefabs (see the Redeem*Helper classes).
    /// </summary>
    public class RedeemQuestCanvasScript : BaseCanvas
    {
        public Text Title;
        public Text GoldAmount;
        public Text GemsAmount;
        public Text XpAmount;
        public Text ItemName;

        /// <summary>
        /// The quest list the claim came from; it is refreshed after paying.
        /// </summary>
        public QuestWindowScript QuestWindow { get; set; }

        private QuestController quest;

        public static RedeemQuestCanvasScript Create(string prefabName, string layer, int sortingOrder)
        {
            var canvasObject = (GameObject)Instantiate(Resources.Load("UI/Quests/Prefabs/" + prefabName));
            var canvasScript = canvasObject.GetComponent<RedeemQuestCanvasScript>();
            Initialize(canvasScript, layer, sortingOrder);
            return canvasScript;
        }

        public void SetQuest(QuestController questController)
        {
            quest = questController;
            QuestCompletionReward reward = quest.Reward;
            Title.text = quest.ToolData.Name;
            SetAmount(GoldAmount, reward.StandardCurrency);
            SetAmount(GemsAmount, reward.PremiumCurrency);
            SetAmount(XpAmount, reward.Experience);
            if (ItemName != null)
            {
                bool hasItem = !string.IsNullOrEmpty(reward.ItemName) && reward.ItemName.ToLower() != QuestCompletionReward.NO_ITEM;
                ItemName.text = hasItem ? Application.SystemServices.Repositories.ArtAssetObjectRepository[reward.ItemName.ToLower()].StoreName : string.Empty;
            }
        }

        /// <summary>
        /// Pays the reward; a reward item is then placed by the player.
        /// </summary>
        public void OnClaimClicked()
        {
            Redeem(true);
        }

        /// <summary>
        /// Pays the reward; a reward item goes straight to storage.
        /// </summary>
        public void OnStoreClicked()
        {
            Redeem(false);
        }

        /// <summary>
        /// Pays once per SetQuest: a repeatable quest is Available again after paying, so a second
        /// press while the window closes would pay it again.
        /// </summary>
        private void Redeem(bool place)
        {
            Window.Close();
            if (quest == null)
            {
                return;
            }
            QuestController redeemed = quest;
            quest = null;
            redeemed.RedeemReward(place);
            if (QuestWindow != null)
            {
                QuestWindow.RefreshContents();
            }
        }

        /// <summary>
        /// An amount of zero or less hides its line.
        /// </summary>
        private static void SetAmount(Text label, int amount)
        {
            if (label != null)
            {
                label.text = amount.ToString("N0");
                label.gameObject.SetActive(amount > 0);
            }
        }
    }
}
