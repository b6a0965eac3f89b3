using System.Collections.Generic;
using System.Linq;
using AppStore;
using Sugar.Balancing;
using Sugar.Services.IAPStore;

namespace Sugar.Service.IAPStore
{
    /// <summary>
    /// The store service the start wires: products and purchases go to the platform app store, and each answer
    /// it gives is completed through IAPHelper, which pays out only a purchased transaction.
    /// </summary>
    public class AppStoreService : IIAPStoreService
    {
        public List<CurrencyProduct> GoldProducts { get; private set; }
        public List<CurrencyProduct> JewelsProducts { get; private set; }
        public List<CurrencyProduct> WoodProducts { get; private set; }

        public AppStoreService()
        {
            GoldProducts = new List<CurrencyProduct>();
            JewelsProducts = new List<CurrencyProduct>();
            WoodProducts = new List<CurrencyProduct>();
        }

        /// <summary>
        /// Asks the store for the configured buttons' products; payouts come from the config, and a product the
        /// store does not know is not offered.
        /// </summary>
        public void Initialize()
        {
            IAPStoreConfig config = Application.SystemServices.Repositories.Balancing.IAPStoreConfig;
            List<IAPCurrencyProduct> buttons = config.GoldButtons.Concat(config.JewelButtons).Concat(config.WoodButtons).ToList();

            GoldProducts = new List<CurrencyProduct>();
            JewelsProducts = new List<CurrencyProduct>();
            WoodProducts = new List<CurrencyProduct>();
            foreach (StoreProduct p in Store.RequestProducts(buttons.Select(b => b.Identifier)))
            {
                var product = new CurrencyProduct(p.Identifier, p.FormattedPrice, p.Price, p.CurrencyCode,
                    buttons.First(b => b.Identifier == p.Identifier).Payout);
                switch (product.CurrencyType)
                {
                    case IAPCurrency.Gold: GoldProducts.Add(product); break;
                    case IAPCurrency.Jewels: JewelsProducts.Add(product); break;
                    case IAPCurrency.Wood: WoodProducts.Add(product); break;
                }
            }
            GoldProducts.Sort();
            JewelsProducts.Sort();
            WoodProducts.Sort();
        }

        public void PurchaseCurrencyProduct(string identifier, int quantity)
        {
            StorePurchase answer = Store.Purchase(identifier, quantity);
            IAPHelper.CompleteTransaction(new Transaction
            {
                ProductIdentifier = answer.ProductIdentifier,
                Quantity = answer.Quantity,
                State = answer.State == PurchaseState.Purchased ? TransactionState.Purchased : TransactionState.Failed,
                Error = answer.Error
            });
        }

        public void FinalizePendingTransactions()
        {
            // Every answer is completed as it arrives, so none waits here.
        }

        public void EnableDoubledPayout(bool enabled)
        {
            IAPHelper.EnableDoublePayout(enabled);
        }
    }
}
