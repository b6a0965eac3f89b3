/*
 * Messages marking the start and the completion of a purchase transaction.
 */
using Sugar.Common;

namespace Sugar.Services.IAPStore
{
    [MessageEnum]
    public enum IAPMessage
    {
        TransactionComplete,
        TransactionStarted
    };
}
