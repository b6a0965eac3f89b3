using Sugar.Services.Engine;
using Sugar.UI.ContextualItemPanel;
using Sugar.UI.InsufficientResources;
using Sugar.WorldObjects.Items.Specialty;
using UnityEngine;
using UnityEngine.UI;

namespace Sugar.UI.RemoveTerrainItem
{
    /// <summary>
    /// Follows a terrain item whose removal timer runs, showing the time left and the jewel price
    /// of finishing now. Paying ends the timer, which moves the item on to Accept.
    /// </summary>
    public class RushTerrainItemRemovalCanvasScript : BaseCanvas
    {
        public Text TimeText;
        public Text GemsText;

        public ContextualCraftingWindowScript ParentedWindow;

        private TerrainController terrainController;

        public static RushTerrainItemRemovalCanvasScript Create(string layer, int sortingOrder)
        {
            var canvasObject = (GameObject)Instantiate(Resources.Load("UI/Contextual Item Panels/Prefabs/RushTerrainItemRemovalCanvas"));
            var canvasScript = canvasObject.GetComponent<RushTerrainItemRemovalCanvasScript>();
            // The window that follows the item is the canvas's window, as in the item rush canvas.
            canvasScript.Window = canvasScript.ParentedWindow;
            canvasScript.ParentedWindow.AnchorPoint = Origin.Center;
            Initialize(canvasScript, layer, sortingOrder);
            return canvasScript;
        }

        public void SetTerrainController(TerrainController controller)
        {
            terrainController = controller;
            UpdateTexts();
        }

        public void OnFinishNowClicked()
        {
            Global global = Application.SystemServices.GlobalData;
            int rushCost = terrainController.GetRushCost();
            if (rushCost <= global.Bank2.Balance)
            {
                Application.SystemServices.AudioManager.PlaySound("rushcraft");
                int secondsLeft = (int)terrainController.RemovalTimer.TimeRemaining;
                int completion = Mathf.RoundToInt((1 - (float)secondsLeft / terrainController.ToolData.DeliveryTime) * 100);
                Application.SystemServices.AnalyticsService.RecordTimerRushed(rushCost, completion, secondsLeft, "Terrain");
                global.Bank2.Balance -= rushCost;

                terrainController.RemovalTimer.TimeRemaining = 0;
                terrainController.RemovalTimer.Set("Expired");
                ParentedWindow.Close();
            }
            else
            {
                var canvas = Application.SystemServices.SceneResources.UIManager.InsufficientResourcesCanvas as InsufficientResourcesCanvasScript;
                canvas.SetPremium();
                canvas.GetWindow().Open(true);
            }
        }

        private void Update()
        {
            if (Application.SystemServices.EngineService.State == EngineState.Normal && terrainController != null)
            {
                UpdateTexts();
            }
        }

        /// <summary>
        /// Once the timer is done there is nothing left to rush, so the window closes.
        /// </summary>
        private void UpdateTexts()
        {
            if (terrainController.RemovalTimer.TimeRemaining <= 0)
            {
                terrainController = null;
                ParentedWindow.Close();
                return;
            }
            TimeText.text = terrainController.RemovalTimer.FormattedTimeRemaining;
            GemsText.text = terrainController.GetRushCost().ToString();
        }
    }
}
