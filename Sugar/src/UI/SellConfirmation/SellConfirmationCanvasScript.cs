using Sugar.WorldObjects.Items;
using UnityEngine;
using UnityEngine.UI;

namespace Sugar.UI.SellConfirmation
{
    /// <summary>
    /// Asks before selling a placed item. Confirming pays what Global.Sell gives for it, removes
    /// the item from the world and leaves Design's current action.
    /// </summary>
    public class SellConfirmationCanvasScript : BaseCanvas
    {
        public Text ItemName;
        public Text SellValue;

        private ItemController item;

        public static SellConfirmationCanvasScript Create(string layer, int sortingOrder)
        {
            var canvasObject = (GameObject)Instantiate(Resources.Load("UI/SellConfirmation/Prefabs/SellConfirmationCanvas"));
            var canvasScript = canvasObject.GetComponent<SellConfirmationCanvasScript>();
            Initialize(canvasScript, layer, sortingOrder);
            return canvasScript;
        }

        public void SetItem(ItemController itemController)
        {
            item = itemController;
            if (item != null)
            {
                ItemName.text = item.ToolData.StoreName;
                SellValue.text = Application.SystemServices.GlobalData.CalculateSell(item).ToString("N0");
            }
        }

        /// <summary>
        /// With no item set the window only closes.
        /// </summary>
        public void OnSellClicked()
        {
            Window.Close();
            if (item == null)
            {
                return;
            }
            ItemController sold = item;
            item = null;
            Application.SystemServices.AudioManager.PlaySound("sell");
            Application.SystemServices.GlobalData.Sell(sold);
            GameObject soldObject = sold.RenderedObject.UnityGameObject;
            // The engine destroys the object at the end of the frame, so its place is still known.
            Application.SystemServices.NavManager.QueueUpdate(soldObject);
            Window.NextState(typeof(Sugar.Enums.GameSubStates), "NotSet");
        }

        public void OnCancelClicked()
        {
            item = null;
            Window.Close();
        }
    }
}
