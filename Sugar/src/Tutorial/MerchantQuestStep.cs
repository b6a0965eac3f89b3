using UnityEngine;
using UnityEngine.UI;
using System.Linq;
using Sugar.UI;
using Sugar.Quests;

namespace Sugar.Tutorial
{
    /// <summary>
    /// Class that represent the merchant quest - The idea is to clean up here as soon as the quest is accepted.
    /// </summary>
	public class MerchantQuestStep : DefaultStep
    {
        public override void Setup()
        {
            var merchantCanvas = Application.SystemServices.SceneResources.UIManager.MerchantCanvas;
            merchantCanvas.GetWindow().Open(false);
            base.Setup();
        }
        /// <summary>
        /// Setups the button from the merchant canvas by looking for button with the name from file Tutorial.xml and setting up raycaster and notifier (to go to next step)
        /// </summary>
        /// <param name="panelName">not used: the button is looked for on the merchant canvas</param>
        /// <param name="buttonName">the button to find</param>
        protected override void SetupButton(string panelName, string buttonName)
        {
            var merchantCanvas = Application.SystemServices.SceneResources.UIManager.MerchantCanvas;
            var tutorialManager = Application.SystemServices.SystemManager.TutorialManager;
            var candidates = merchantCanvas.GetGameObject().GetComponentsInChildren(typeof(ButtonNotifyTutorialScript), false);
            var q = candidates.FirstOrDefault<Component>(x => x.name == buttonName);
            // When no active button has the configured name, no notifier or raycaster is added,
            // and this step cannot be finished by a click.
            if (q != null)
            {
                notifyTutorial = q.GetComponent<ButtonNotifyTutorialScript>();
                // The button goes to the UI camera layer so it stays clickable while the tutorial
                // raycaster filters the rest of the canvas.
                tutorialManager.MoveToLayer((notifyTutorial as ButtonNotifyTutorialScript).gameObject, tutorialManager.UICameraLayerName);
                if (notifyTutorial != null)
                {
                    notifyTutorial.Notify = o =>
                    {
                        notifyTutorial.Notify = null;
                        buttonClicked = true;
                        Evaluate();
                        notifyTutorial = null;
                    };
                }
                tutorialManager.AddRaycaster(merchantCanvas);
            }
        }
        /// <summary>
        /// Gems are granted only on step "4", the merchant quest step, and before base completion
        /// moves the tutorial on.
        /// </summary>
        protected override void CompleteAndNotify()
        {
            if (this.StepInfo.Step.Equals("4", System.StringComparison.OrdinalIgnoreCase))
            {
                AddGems();
            
            }
            base.CompleteAndNotify();
        }
        /// <summary>
        /// Makes sure the merchant canvas can be accessed.
        /// </summary>
        public override string Cleanup()
        {
            var merchantCanvas = Application.SystemServices.SceneResources.UIManager.MerchantCanvas;
            // The canvas raycaster is turned back on and the tutorial raycaster removed, so the
            // merchant window gets normal input again after the tutorial.
            merchantCanvas.GetGameObject().GetComponent<GraphicRaycaster>().enabled = true;
            var tcr = merchantCanvas.GetGameObject().GetComponent<TutorialGraphicRaycaster>();
            if (tcr != null)
            {
                Object.Destroy(tcr);
            }
            return base.Cleanup();
        }
        private void AddGems()
        {
            // First() throws on an empty list, so the null check below does not cover the case of
            // no quest in progress.
            QuestController merchantController = Application.SystemServices.SystemManager.QuestManager.QuestsInProgress.First();
            if (merchantController != null)
            {
                var BalancingData = Application.SystemServices.Repositories.Balancing;
                // The grant equals the rush cost of the quest's full duration, so the player can
                // afford to rush the merchant quest.
                int gems = Common.Utility.GetRushCost(merchantController.DurationSeconds, BalancingData.RushConfig.MerchantRushCosts);
                Application.SystemServices.GlobalData.Bank2.Balance += gems;
            }
        }
    }
}
