namespace Sugar.UI.RedeemQuest
{
    /// <summary>
    /// Opens the redeem canvas for a knight quest reward without an item.
    /// </summary>
    class RedeemKnightNoItemHelper
    {
        public static RedeemQuestCanvasScript Create(string layer, int sortingOrder)
        {
            return RedeemQuestCanvasScript.Create("RedeemKnightNoItemCanvas", layer, sortingOrder);
        }
    }
}
