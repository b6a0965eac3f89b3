/*
 * Shows a quest's rewards in one of four layouts, tested in order. Merchant quests show gold;
 * otherwise treasure text gives XP plus treasure. Failing that, the mystery flag gives XP plus a
 * mystery icon, and anything else shows XP only. One-reward layouts move the reward container to
 * SingleRewardPosition and two-reward layouts to DoubleRewardPosition. The panel also holds the
 * Go, Finish and Claim buttons that QuestCardScript shows and hides.
 */
using Sugar.Quests;

namespace Sugar.UI.Quests
{
    using UnityEngine;
    using UnityEngine.UI;

    public class RewardPanelScript : MonoBehaviour
    {
        private RectTransform rewardContainerRect;
        /// <summary>
        /// Gets the container's RectTransform on first use and caches it for later calls.
        /// </summary>
        private RectTransform RewardContainerRect
        {
            get
            {
                if (this.rewardContainerRect == null)
                {
                    this.rewardContainerRect = this.RewardContainer.GetComponent<RectTransform>();
                }
                return this.rewardContainerRect;
            }
        }

        public Vector2 SingleRewardPosition;
        public Vector2 DoubleRewardPosition;

        public GameObject RewardContainer;
        public GameObject XPIcon;
        public GameObject GoldIcon;
        public Text RewardAmountText;

        public GameObject TreasureContainer;
        public GameObject TreasureIcon;
        public GameObject MysteryIcon;
        public Text TreasureText;

        public Button GoButton;
        public Button FinishButton;
        public Button ClaimButton;

        public void SetRewardValues(Quest questToolData)
        {
            // Merchant type wins even when treasure text or the mystery flag is also set.
            if (questToolData.Type == "Merchant")
            {
                this.RewardAmountText.text = questToolData.Rewards.Standard1.Value;

                this.XPIcon.SetActive(false);
                this.TreasureContainer.SetActive(false);

                this.GoldIcon.SetActive(true);

                // Only one reward is shown, so the container moves to the single-reward position.
                this.RewardContainerRect.anchoredPosition = this.SingleRewardPosition;
            }
            else if (!string.IsNullOrEmpty(questToolData.Rewards.TreasureDisplayText))
            {
                this.RewardAmountText.text = questToolData.Rewards.Experience1.Value;

                this.XPIcon.SetActive(true);

                this.TreasureContainer.SetActive(true);
                this.TreasureText.text = questToolData.Rewards.TreasureDisplayText;
                this.TreasureIcon.SetActive(true);
                this.MysteryIcon.SetActive(false);

                this.GoldIcon.SetActive(false);

                this.RewardContainerRect.anchoredPosition = this.DoubleRewardPosition;
            }
            else if (questToolData.Rewards.MysteryDisplay)
            {
                this.RewardAmountText.text = questToolData.Rewards.Experience1.Value;

                this.XPIcon.SetActive(true);

                this.TreasureContainer.SetActive(true);
                // The treasure text is emptied so only the mystery icon shows in the treasure
                // slot.
                this.TreasureText.text = string.Empty;
                this.TreasureIcon.SetActive(false);
                this.MysteryIcon.SetActive(true);

                this.GoldIcon.SetActive(false);

                this.RewardContainerRect.anchoredPosition = this.DoubleRewardPosition;
            }
            else
            {
                this.RewardAmountText.text = questToolData.Rewards.Experience1.Value;

                this.XPIcon.SetActive(true);
                // XP alone: the treasure slot is hidden and the container uses the single-reward
                // position.
                this.TreasureContainer.SetActive(false);

                this.GoldIcon.SetActive(false);

                this.RewardContainerRect.anchoredPosition = this.SingleRewardPosition;
            }
        }
    }
}
