// Stand-in for the platform app store's billing client (product details and purchases): plain, only what the game
// calls. Products are priced by the store price tier their identifier ends with (".g499" is tier 4.99), in USD.
// This machine has no store account and no payment method, so the store pays for nothing: every purchase is
// answered Failed, and nothing is ever charged or delivered.
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace AppStore
{
    public class StoreProduct
    {
        public string Identifier { get; set; }
        public string FormattedPrice { get; set; }
        public float Price { get; set; }
        public string CurrencyCode { get; set; }
    }

    public enum PurchaseState
    {
        Purchased,
        Failed
    }

    public class StorePurchase
    {
        public string ProductIdentifier { get; set; }
        public int Quantity { get; set; }
        public PurchaseState State { get; set; }
        public string Error { get; set; }
    }

    public static class Store
    {
        const string NoAccountError = "Payments are not possible: no store account on this device.";

        // An identifier with no price tier is not a product of the store and is left out.
        public static List<StoreProduct> RequestProducts(IEnumerable<string> identifiers)
        {
            var products = new List<StoreProduct>();
            foreach (string id in identifiers.Distinct())
            {
                string tier = new string(id.Substring(id.LastIndexOf('.') + 1).Where(char.IsDigit).ToArray());
                if (tier.Length == 0)
                {
                    continue;
                }
                float price = int.Parse(tier, CultureInfo.InvariantCulture) / 100f;
                products.Add(new StoreProduct
                {
                    Identifier = id,
                    Price = price,
                    FormattedPrice = "$" + price.ToString("0.00", CultureInfo.InvariantCulture),
                    CurrencyCode = "USD"
                });
            }
            return products;
        }

        public static StorePurchase Purchase(string identifier, int quantity)
        {
            return new StorePurchase { ProductIdentifier = identifier, Quantity = quantity, State = PurchaseState.Failed, Error = NoAccountError };
        }
    }
}
