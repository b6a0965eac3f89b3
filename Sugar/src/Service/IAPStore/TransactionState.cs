/*
 * Transaction states with explicit values, from Purchasing at 0 to Deferred at 4.
 */
namespace Sugar.Service.IAPStore
{
    public enum TransactionState
    {
        Purchasing = 0,
        Purchased = 1,
        Failed = 2,
        Restored = 3,
        Deferred = 4,
    }
}
