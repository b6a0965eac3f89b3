/*
 * Offers the unlock of one plot for gold. Create builds the canvas from its prefab and registers a
 * close handler that hands the canvas back to the UI manager. SetPrice writes the bound
 * PlotController's next-plot cost into the price label. OnUnlockClicked compares the first bank's
 * balance with the plot price and either unlocks the plot or opens the insufficient-resources UI.
 * PlotController has to be assigned before SetPrice or the unlock button is used.
 */
using Sugar.WorldObjects.Plots;
using UnityEngine;
using UnityEngine.UI;

namespace Sugar.UI.Plots
{
    public class PlotUnlockCanvasScript : BaseCanvas
    {
        public Text PriceText;

        public PlotUnlockWindowScript PlotUnlockCanvasWindow { get { return Window as PlotUnlockWindowScript; } }

        public PlotController PlotController { get; set; }

        public static PlotUnlockCanvasScript Create(string layer, int sortingOrder)
        {
            GameObject clone = GameObject.Instantiate(Resources.Load("UI/Plots/Prefabs/PlotUnlockCanvas")) as GameObject;
            PlotUnlockCanvasScript canvasScript = clone.GetComponent<PlotUnlockCanvasScript>();
            Initialize(canvasScript, layer, sortingOrder);

            // The handler is registered once, here, and returns the canvas to the UI manager on
            // every close so it can be shown again later.
            canvasScript.GetWindow().OnWindowClosed += () =>
            {
                Application.SystemServices.SceneResources.UIManager.ReturnCanvas<PlotUnlockCanvasScript>(canvasScript);
            };

            return canvasScript;
        }

        public void OnUnlockClicked()
        {
            // A balance equal to the cost is enough; with 500 in the bank and a price of 500 the
            // unlock goes ahead.
            var cost = PlotController.Price();

            //Do I have enough Gold ...
            if (Application.SystemServices.GlobalData.Bank1.Balance >= cost)
            {
                //Remove Window ...
                Application.SystemServices.SceneResources.UIManager.RemoveParentedWindows(this.PlotController.RenderedObject);

                //Buy Plot ...
                Application.SystemServices.SystemManager.PlotsManager.Unlock(this.PlotController);

                //Close Window ...
                this.Window.Close();
            }
            else
            {
                // The window closes before the insufficient-resources UI opens, and that UI is
                // asked for the "Standard" resource.
                this.Window.Close();
                Application.SystemServices.GlobalData.ShowInsufficientResourcesUI("Standard");
            }
        }

        public void SetPrice()
        {
            PlotController.GetNextPlotCost();
            PriceText.text = PlotController.GetNextPlotCostAsText();
        }
    }
}
