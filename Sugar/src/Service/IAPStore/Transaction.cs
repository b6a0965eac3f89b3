namespace Sugar.Service.IAPStore
{
    /// <summary>
    /// The store's answer to a purchase; it pays out only when Purchased with no error.
    /// </summary>
    public class Transaction
    {
        public string ProductIdentifier { get; set; }
        public int Quantity { get; set; }
        public TransactionState State { get; set; }
        public string Error { get; set; }
    }
}
