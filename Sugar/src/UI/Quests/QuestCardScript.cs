/*
 * Shows one quest as a card and routes its buttons. Create fills the cost header, reward panel,
 * title and new-quest alert from a QuestController. It then turns on the panels and buttons that
 * fit the state string ("Available", "InProgress" or "Completed") and styles the card by quest
 * subtype. Update keeps the remaining time and rush cost current. When the quest's state no longer
 * matches the state recorded at creation, Update asks the window to refresh, which rebuilds the
 * cards. The Go, Finish and Claim handlers start, rush or redeem the quest.
 */
namespace Sugar.UI.Quests
{
    using UnityEngine;
    using Application = Sugar.Application;
    using Sugar.WorldObjects.Camps;
    using Sugar.Quests;
    using UnityEngine.UI;
    using Sugar.UI.ContextualItemPanel;
    using Sugar.Services.Engine;
    using Sugar.UI.RedeemQuest;
    using Sugar.UI.InsufficientResources;

    public class QuestCardScript : MonoBehaviour
    {
        /// <summary>
        /// Each sprite array is indexed by the color index from SetStyle (0, 1 or 2), so it needs
        /// at least three entries.
        /// </summary>
        public Sprite[] HeaderSprites;
        public Sprite[] LeftKnightDecorSprites;
        public Sprite[] LeftMerchantDecorSprites;
        public Sprite[] BottomDecorSprites;
        public Image HeaderImage;
        public Image LeftDecorImage;
        public Image LeftDecorBottomImage;
        public Image RightDecorImage;
        public Image RightDecorBottomImage;

        public CostHeaderPanelScript CostHeaderPanel;
        public InProgressHeaderPanelScript InProgressHeaderPanel;
        public GameObject CompletedHeaderPanel;
        public RewardPanelScript RewardPanel;

        public GameObject AlertImage;
        public TextWrapper RushCostLabel;
        public TextWrapper QuestTitleText;

        /// <summary>
        /// Set only by Create; Update and every click handler read it without checks.
        /// </summary>
        private QuestController quest;
        private QuestCardContainerScript parentContainer;
        /// <summary>
        /// The state string at creation. Update compares the live state against it to notice a
        /// transition, e.g. "InProgress" to "Completed".
        /// </summary>
        private string originalState;

        public static QuestCardScript Create(QuestController questController, QuestCardContainerScript container)
        {
            GameObject obj = Instantiate(Resources.Load<GameObject>("UI/Quests/Prefabs/QuestCard"));

            QuestCardScript card = obj.GetComponent<QuestCardScript>();
            // Only the exact type "Knight" uses the knight side decor; everything else uses the
            // merchant decor.
            bool isKnight = questController.ToolData.Type == "Knight";

            card.quest = questController;
            card.parentContainer = container;
            card.originalState = questController.State.Current;
            card.CostHeaderPanel.SetValues(questController.ToolData);

            // The alert shows only for an available quest not yet viewed. MarkOld sets Viewed, so
            // the alert is gone once the card is next rebuilt after the window closes.
            if (questController.State.Current == "Available" &&
                !questController.Viewed)
            {
                card.AlertImage.SetActive(true);
            }
            else
            {
                card.AlertImage.SetActive(false);
            }

            card.QuestTitleText.text = questController.ToolData.Name;
            card.RewardPanel.SetRewardValues(questController.ToolData);

            // These branches only switch elements on. A state outside the three leaves every panel
            // and button at its prefab default.
            if (questController.State.Current == "Available")
            {
                card.QuestTitleText.gameObject.SetActive(true);
                card.RewardPanel.gameObject.SetActive(true);
                card.CostHeaderPanel.gameObject.SetActive(true);
                card.RewardPanel.GoButton.gameObject.SetActive(true);
            }
            else if (questController.State.Current == "InProgress")
            {
                card.QuestTitleText.gameObject.SetActive(true);
                card.RewardPanel.gameObject.SetActive(true);
                card.InProgressHeaderPanel.gameObject.SetActive(true);
                card.RewardPanel.GoButton.gameObject.SetActive(false);
                card.RewardPanel.FinishButton.gameObject.SetActive(true);
                // Set once here and then kept current each frame by Update.
                card.InProgressHeaderPanel.TimeRemainingText.text = questController.QuestTimer.FormattedTimeRemaining;
            }
            else if (questController.State.Current == "Completed")
            {
                card.QuestTitleText.gameObject.SetActive(true);
                card.RewardPanel.gameObject.SetActive(true);
                card.CompletedHeaderPanel.SetActive(true);
                card.RewardPanel.GoButton.gameObject.SetActive(false);
                card.RewardPanel.FinishButton.gameObject.SetActive(false);
                card.RewardPanel.ClaimButton.gameObject.SetActive(true);
            }

            card.SetStyle(questController.ToolData.Subtype, isKnight);
            // Called here and again every frame in Update, since the rush price can change while
            // the quest runs.
            card.SetRushCost();

            return card;
        }

        private void Update()
        {
            // Timer text and refresh requests are handled only while the engine is in its Normal
            // state; the rush label below is updated in every state.
            if (Application.SystemServices.EngineService.State == EngineState.Normal)
            {
                if (this.quest.State.Current == "InProgress")
                {
                    this.InProgressHeaderPanel.TimeRemainingText.text = this.quest.QuestTimer.FormattedTimeRemaining;
                }

                // Once the state differs, this runs every frame until the card is replaced.
                // RefreshContents only raises a flag, so many requests lead to one rebuild in the
                // window's LateUpdate.
                if (this.quest.State.Current != this.originalState)
                {
                    this.parentContainer.QuestWindow.RefreshContents();
                }
            }

            this.SetRushCost();
        }

        public void GoClickHandler()
        {
            // The adventurer check comes first. On failure, the insufficient-adventurers window
            // opens and no item or currency check runs.
            if (!quest.CheckRequiredAdventurers())
            {
                InsufficientAdventurersCanvasScript insufficientAdventurersCanvas = 
                    Application.SystemServices.SceneResources.UIManager.InsufficientAdventurersCanvas as InsufficientAdventurersCanvasScript;
                insufficientAdventurersCanvas.InsufficientAdventurersWindow.Initialize(this.quest);
                insufficientAdventurersCanvas.Window.Open();
                return;
            }

            // The names of the next two flags are swapped relative to their calls.
            // hasRequiredPremium holds the standard-currency result and hasRequiredStandard holds
            // the premium one. The messages below follow the calls.
            bool hasRequiredItem = quest.CheckForRequiredItems();
            bool hasRequiredPremium = quest.CheckForRequiredStandardCurrency();
            bool hasRequiredStandard = quest.CheckForRequiredPremiumCurrency();

            if (hasRequiredItem && hasRequiredPremium && hasRequiredStandard)
            {
                // The window refresh that follows rebuilds this card in its new state.
                this.quest.StartQuest();
                this.parentContainer.QuestWindow.RefreshContents();
                return;
            }
            // A standard-currency shortfall is reported first, then a premium one. If only the
            // item is missing, the "Wood" prompt is shown.
            if (!hasRequiredPremium)
            {
                Application.SystemServices.GlobalData.ShowInsufficientResourcesUI("Standard");
            }
            else if (!hasRequiredStandard)
            {
                Application.SystemServices.GlobalData.ShowInsufficientResourcesUI("Premium");
            }
            else
            {
                Application.SystemServices.GlobalData.ShowInsufficientResourcesUI("Wood");
            }
        }

        public void SetRushCost()
        {
            this.RushCostLabel.text = quest.GetRushCostText();
        }

        public void FinishClickHandler()
        {
            Global colonyData = Application.SystemServices.GlobalData;
            // The rush price is paid from Bank2; the comparison uses >=, so a balance exactly
            // equal to the cost is enough.
            int cost = this.quest.GetRushCost();

            if (colonyData.Bank2.Balance >= cost)
            {
                // The remaining time is truncated to whole seconds. Example: duration 3600 s and
                // 900 s remaining give (1 - 900/3600) * 100 = 75 percent already done.
                int secondsSkipped = (int)this.quest.QuestTimer.TimeRemaining;
                int percent = Mathf.RoundToInt((1f - (float)secondsSkipped / this.quest.DurationSeconds) * 100f);
                
                // Analytics is recorded before the balance changes and before the quest is rushed.
                Application.SystemServices.AnalyticsService.RecordTimerRushed(cost, percent, secondsSkipped, this.quest.IsKnight() ? "KnightQuest" : "MerchantQuest");

                colonyData.Bank2.Balance -= cost;
                this.quest.RushQuest();
            }
            else
            {
                // Any shortfall here opens the insufficient-resources window set to premium
                // currency.
                InsufficientResourcesCanvasScript canvas = Application.SystemServices.SceneResources.UIManager.InsufficientResourcesCanvas as InsufficientResourcesCanvasScript;
                canvas.SetPremium();
                canvas.GetWindow().Open();
            }
        }

        /// <summary>
        /// Picks a redeem canvas by quest type. Merchant quests play the trade sound, use the trade
        /// route canvas and remove the money-bag indicator from the merchant camp. All other quests
        /// play the quest sound, remove the treasure-chest indicator from the knight camp, and
        /// choose the item or no-item canvas.
        /// </summary>
        public void ClaimClickHandler()
        {
            RedeemQuestCanvasScript canvas = null;
            UIManager uiManager = Application.SystemServices.SceneResources.UIManager;
            IndicatorCanvasScript indicatorCanvas = Application.SystemServices.SceneResources.UIManager.IndicatorCanvas as IndicatorCanvasScript;

            if (this.quest.ToolData.Type == "Merchant")
            {
                Application.SystemServices.AudioManager.PlaySound("tradecomplete");
                canvas = uiManager.RedeemTradeRouteCanvas as RedeemQuestCanvasScript;
                indicatorCanvas.Remove<CampMoneyBagPanelScript>(Application.SystemServices.SystemManager.CampManager.GetMerchantCamp().RenderedObject);
            }
            else
            {
                Application.SystemServices.AudioManager.PlaySound("questcomplete");
                bool hasReward = false;

                // A reward item counts only when ItemName is non-empty and is not "no_item" in any
                // letter case; for example, "NO_ITEM" means no item.
                if (!string.IsNullOrEmpty(this.quest.Reward.ItemName))
                {
                    hasReward = !this.quest.Reward.ItemName.Equals("no_item",
                                                                    System.StringComparison.OrdinalIgnoreCase);
                }

                if (hasReward)
                {
                    canvas = uiManager.RedeemKnightItemCanvas as RedeemQuestCanvasScript;
                    indicatorCanvas.Remove<CampTreasureChestPanelScript>(
                        Application.SystemServices.SystemManager.CampManager.GetKnightCamp().RenderedObject);
                }
                else
                {
                    canvas = uiManager.RedeemKnightNoItemCanvas as RedeemQuestCanvasScript;
                    indicatorCanvas.Remove<CampTreasureChestPanelScript>(Application.SystemServices.SystemManager.CampManager.GetKnightCamp().RenderedObject);
                }
            }

            // The redeem canvas gets the quest and this card's quest window before it opens.
            canvas.SetQuest(this.quest);
            canvas.QuestWindow = this.parentContainer.QuestWindow;
            canvas.GetWindow().Open();
        }

        public void MarkOld()
        {
            // Called for every card by QuestWindowScript.Close; it stops the new-quest alert on
            // later builds.
            this.quest.Viewed = true;
        }

        private static string GetTimeRemainingString(QuestController questController)
        {
            long hours = questController.QuestTimer.TimeRemaining / (60 * 60);
            long minutes = (questController.QuestTimer.TimeRemaining - (hours * 60 * 60)) / 60;
            long seconds = questController.QuestTimer.TimeRemaining - (hours * 60 * 60) - (minutes * 60);

            return string.Format("{0:00}:{1:00}:{2:00}", hours, minutes, seconds);
        }

        /// <summary>
        /// "Treasure" maps to index 1 with a green outline and "Story" to index 2 with a purple
        /// outline. Any other subtype maps to 0 with a blue outline. The index then selects the
        /// sprites for both sides, the bottoms and the header; the left and right sides get the
        /// same sprite.
        /// </summary>
        private void SetStyle(string subtype, bool isKnight)
        {
            int colorIndex;

            switch (subtype)
            {
                case "Treasure":
                    colorIndex = 1;    
                    this.QuestTitleText.SetOutlineColor(new Color32(8, 167, 0, 255));
                    break;
                case "Story":
                    colorIndex = 2;
                    this.QuestTitleText.SetOutlineColor(new Color32(120, 25, 174, 255));
                    break;
                default:
                    colorIndex = 0;
                    this.QuestTitleText.SetOutlineColor(new Color32(31, 63, 173, 255));
                    break;
            }

            Sprite[] sidePanelSprites = isKnight ? LeftKnightDecorSprites : LeftMerchantDecorSprites;
            LeftDecorImage.sprite       = sidePanelSprites[colorIndex];
            LeftDecorBottomImage.sprite = BottomDecorSprites[colorIndex];
            RightDecorImage.sprite      = sidePanelSprites[colorIndex];
            RightDecorBottomImage.sprite= BottomDecorSprites[colorIndex];
            HeaderImage.sprite          = HeaderSprites[colorIndex];
        }
    }
}
