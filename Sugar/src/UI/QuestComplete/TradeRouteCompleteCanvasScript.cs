using UnityEngine;

namespace Sugar.UI.QuestComplete
{
    /// <summary>
    /// HUD banner shown when a trade route finishes; tapping it opens the trade routes so the
    /// reward can be claimed.
    /// </summary>
    public class TradeRouteCompleteCanvasScript : BaseCanvas
    {
        public static TradeRouteCompleteCanvasScript Create(string layer, int sortingOrder)
        {
            var canvasObject = (GameObject)Instantiate(Resources.Load("UI/QuestComplete/Prefabs/TradeRouteCompleteCanvas"));
            var canvasScript = canvasObject.GetComponent<TradeRouteCompleteCanvasScript>();
            Initialize(canvasScript, layer, sortingOrder);
            return canvasScript;
        }

        public void OnClick()
        {
            Window.Close();
            Application.SystemServices.SceneResources.UIManager.MerchantCanvas.GetWindow().Open(true);
        }

        public void CloseClick()
        {
            Window.Close();
        }
    }
}
