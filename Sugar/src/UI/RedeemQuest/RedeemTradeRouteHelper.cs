namespace Sugar.UI.RedeemQuest
{
    /// <summary>
    /// Opens the redeem canvas for a trade route (merchant quest) reward.
    /// </summary>
    class RedeemTradeRouteHelper
    {
        public static RedeemQuestCanvasScript Create(string layer, int sortingOrder)
        {
            return RedeemQuestCanvasScript.Create("RedeemTradeRouteCanvas", layer, sortingOrder);
        }
    }
}
