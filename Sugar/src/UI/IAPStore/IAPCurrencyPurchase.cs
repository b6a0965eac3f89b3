/*
 * Turns a store currency product into the data one purchase button needs. The constructor copies
 * the product's payout, currency kind, formatted cost, identifier, monetary currency and price. It
 * then finds the matching entry in the balancing store config for that currency and sets the
 * Popular and Value flags from its badge. ModifiedPayout and Start both go through IAPHelper using
 * ProductIdentifier, so that identifier has to be set before either is used.
 */
using System.Collections.Generic;
using System.Linq;
using Sugar.Balancing;
using Sugar.Service.IAPStore;
using Sugar.Services.IAPStore;
using UnityEngine;

namespace Sugar.UI.IAPStore
{
    public class IAPCurrencyPurchase
    {
        /// <summary>
        /// Raw payout from the product, used only by ToString; buttons show ModifiedPayout instead.
        /// </summary>
        private int payout;

        public IAPCurrency Currency { get; set; }

        public string ProductIdentifier { get; set; }

        public string Cost { get; set; }

        public bool Popular { get; set; }

        public bool Value { get; set; }

        public string MonetaryCurrency { get; set; }

        public float Price { get; set; }

        public int ModifiedPayout
        {
            get
            {
                // Asked of IAPHelper on every read and never cached, so two reads can differ if
                // the helper's answer changes between them.
                return IAPHelper.GetModifiedPayout (ProductIdentifier);
            }
        }

        public IAPCurrencyPurchase ()
        {
        }

        public IAPCurrencyPurchase (CurrencyProduct currencyProduct)
        {
            this.payout = currencyProduct.Payout;
            this.Currency = currencyProduct.CurrencyType;
            this.Cost = currencyProduct.FormattedPrice;
            this.ProductIdentifier = currencyProduct.Identifier;
            this.MonetaryCurrency = currencyProduct.MonetaryCurrency;
            this.Price = currencyProduct.Price;

            List<IAPCurrencyProduct> list = null;
            // Each currency has its own button list in the store config, so the badge lookup only
            // searches entries of the same currency.
            switch (this.Currency) {
            case IAPCurrency.Gold:
                list = Application.SystemServices.Repositories.Balancing.IAPStoreConfig.GoldButtons;
                break;
            case IAPCurrency.Jewels:
                list = Application.SystemServices.Repositories.Balancing.IAPStoreConfig.JewelButtons;
                break;
            case IAPCurrency.Wood:
                list = Application.SystemServices.Repositories.Balancing.IAPStoreConfig.WoodButtons;
                break;
            }
            
            // Matches on identifier only; if the list holds duplicates, the first one supplies the
            // badges.
            var product = list.FirstOrDefault (p => p.Identifier == currencyProduct.Identifier);
            if (product != null) {
                // Both checks run against the same badge, so one product can be marked popular and
                // value at once.
                this.Popular = product.Badge.Contains ("popular");
                this.Value = product.Badge.Contains ("value");
            } else {
                // An unmatched product keeps both flags false, so its button shows no badge.
                Application.LogWarning ("IAP product not found.");
            }
        }

        public void Start()
        {
            IAPHelper.StartTransaction (this.ProductIdentifier);
        }

        public override string ToString ()
        {
            return string.Format ("[IAPCurrencyPurchase: Payout={0}, Currency={1}, Cost={2}]", this.payout, this.Currency, this.Cost);
        }
    }
}
