using Sugar.Quests;
using Sugar.UI.InsufficientResources;
using UnityEngine;
using UnityEngine.UI;

namespace Sugar.UI.RushQuest
{
    /// <summary>
    /// Offers to finish a running quest at once for jewels, priced by the quest's rush cost.
    /// </summary>
    public class RushQuestCanvasScript : BaseCanvas
    {
        public Text CostText;

        private QuestController quest;

        public static RushQuestCanvasScript Create(string layer, int sortingOrder)
        {
            var canvasObject = (GameObject)Instantiate(Resources.Load("UI/Quests/Prefabs/RushQuestCanvas"));
            var canvasScript = canvasObject.GetComponent<RushQuestCanvasScript>();
            Initialize(canvasScript, layer, sortingOrder);
            return canvasScript;
        }

        public void SetQuest(QuestController questController)
        {
            quest = questController;
            CostText.text = quest.GetRushCostText();
        }

        /// <summary>
        /// Short of jewels, nothing is taken and the jewel store offer opens instead.
        /// </summary>
        public void OnFinishNowClicked()
        {
            Global global = Application.SystemServices.GlobalData;
            int cost = quest.GetRushCost();
            if (global.Bank2.Balance >= cost)
            {
                int secondsSkipped = (int)quest.QuestTimer.TimeRemaining;
                int percent = Mathf.RoundToInt((1f - (float)secondsSkipped / quest.DurationSeconds) * 100f);
                Application.SystemServices.AnalyticsService.RecordTimerRushed(cost, percent, secondsSkipped, quest.IsKnight() ? "KnightQuest" : "MerchantQuest");
                global.Bank2.Balance -= cost;
                quest.RushQuest();
                Window.Close();
            }
            else
            {
                var canvas = Application.SystemServices.SceneResources.UIManager.InsufficientResourcesCanvas as InsufficientResourcesCanvasScript;
                canvas.SetPremium();
                canvas.GetWindow().Open();
            }
        }

        public void CloseClick()
        {
            Window.Close();
        }
    }
}
