using System;
using Sugar.Services.IAPStore;

namespace Sugar.Service.IAPStore
{
    /// <summary>
    /// A currency pack as the store lists it: its price from the store and its payout from the balancing config.
    /// Lists of products sort cheapest first.
    /// </summary>
    public class CurrencyProduct : IComparable<CurrencyProduct>
    {
        public string Identifier { get; private set; }
        public string FormattedPrice { get; private set; }
        public float Price { get; private set; }
        public string MonetaryCurrency { get; private set; }
        public int Payout { get; private set; }

        public IAPCurrency CurrencyType
        {
            get { return IAPHelper.GetCurrencyType(Identifier); }
        }

        public CurrencyProduct(string identifier, string formattedPrice, float price, string monetaryCurrency, int payout)
        {
            Identifier = identifier;
            FormattedPrice = formattedPrice;
            Price = price;
            MonetaryCurrency = monetaryCurrency;
            Payout = payout;
        }

        public int CompareTo(CurrencyProduct other)
        {
            return other == null ? 1 : Price.CompareTo(other.Price);
        }
    }
}
