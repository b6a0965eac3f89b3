/*
 * Kinds of purchasable goods: three currencies and two bundle kinds.
 */
namespace Sugar.Service.IAPStore
{
    public enum IAPCurrency 
    {
        Gold,
        Jewels,
        Wood,
        ItemBundle,
        StarterPack
    }
}
