using Sugar.AbstractObjects;
using Sugar.WorldObjects.Items.Specialty;
using UnityEngine;
using UnityEngine.UI;

namespace Sugar.UI.RemoveTerrainItem
{
    /// <summary>
    /// Offered over a selected terrain item: removing it costs its price. A rock then waits out its
    /// removal timer; anything else goes at once.
    /// </summary>
    public class RemoveTerrainItemWindowScript : IndicatorCanvasControl
    {
        public Text CostText;

        private TerrainController terrainController;

        public static RemoveTerrainItemWindowScript Create()
        {
            var windowObject = (GameObject)Instantiate(Resources.Load("UI/Contextual Item Panels/Prefabs/RemoveTerrainItemWindow"));
            var window = windowObject.GetComponent<RemoveTerrainItemWindowScript>();
            window.AnchorPoint = Origin.Top;
            window.IsSingleton = true;
            window.Init();
            return window;
        }

        public void SetTerrainController(TerrainController controller)
        {
            terrainController = controller;
            CostText.text = controller.ToolData.Price.ToString("N0");
        }

        /// <summary>
        /// Short of the price, nothing is taken and the matching shortage window opens.
        /// </summary>
        public void OnRemoveClicked()
        {
            Global global = Application.SystemServices.GlobalData;
            var toolData = terrainController.ToolData;
            bool premium = toolData.Currency == "Premium";
            Bank bank = premium ? global.Bank2 : global.Bank1;
            if (bank.Balance < toolData.Price)
            {
                global.ShowInsufficientResourcesUI(premium ? "Premium" : "Standard");
                return;
            }
            bank.Balance -= toolData.Price;

            TerrainController terrain = terrainController;
            // Deselecting removes this window through the terrain's interactive state handler.
            global.SetSelectedItem(null);
            if (terrain.IsRock)
            {
                terrain.RemovalTimer.State.Set("Start");
                terrain.State.Set(TerrainRuntime.StateList.States.Delivery);
            }
            else
            {
                terrain.RemoveTerrainItem();
            }
        }
    }
}
