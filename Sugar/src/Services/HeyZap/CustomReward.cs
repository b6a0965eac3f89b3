/*
 * Plain holder pairing a payout amount with the currency it pays in; both start at their defaults.
 */
namespace Sugar.Services.HeyZap
{
    using Sugar.Service.IAPStore;

    public class CustomReward
    {
        public int Payout { get; set; }
        public IAPCurrency CurrencyType { get; set; }

        public CustomReward()
        {
            
        }
    }
}
