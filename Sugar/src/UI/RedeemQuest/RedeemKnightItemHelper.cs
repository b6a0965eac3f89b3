namespace Sugar.UI.RedeemQuest
{
    /// <summary>
    /// Opens the redeem canvas for a knight quest reward that includes an item.
    /// </summary>
    class RedeemKnightItemHelper
    {
        public static RedeemQuestCanvasScript Create(string layer, int sortingOrder)
        {
            return RedeemQuestCanvasScript.Create("RedeemKnightItemCanvas", layer, sortingOrder);
        }
    }
}
