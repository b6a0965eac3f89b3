/*
 * Implements the in-app purchase store service with no store connection. Initialize builds a fixed
 * price table, matches it against the balancing config's gold, jewel and wood buttons, and fills
 * three per-currency product lists, each sorted. A purchase is marked Purchased and handed to
 * IAPHelper within the same call, so nothing is ever left pending. The doubled-payout switch is
 * forwarded to IAPHelper. Initialize must run before the product lists are read, because they stay
 * null until it does.
 */
using System;
using System.Collections.Generic;
using Sugar.Balancing;
using Sugar.Service.IAPStore;
using Sugar.Services.IAPStore;

namespace Sugar
{
    public class MockIAPStoreService : IIAPStoreService
    {

        /// <summary>
        /// Null until Initialize runs, and rebuilt as a new list on each Initialize; the protected
        /// setter lets subclasses supply their own list.
        /// </summary>
        public List<CurrencyProduct> GoldProducts
        {
            get;
            protected set;
        }

        public List<CurrencyProduct> JewelsProducts
        {
            get;
            protected set;
        }

        public List<CurrencyProduct> WoodProducts
        {
            get;
            protected set;
        }

        /// <summary>
        /// Neither the identifier nor the quantity is checked against the loaded products. The
        /// transaction is built and completed before this method returns.
        /// </summary>
        public void PurchaseCurrencyProduct (string identifier, int quantity)
        {
            // immediately finish it
            Transaction transaction = new Transaction ();
            transaction.ProductIdentifier = identifier;
            transaction.Quantity = quantity;
            transaction.State = TransactionState.Purchased;
            IAPHelper.CompleteTransaction (transaction);
        }

        public void Initialize ()
        {
            // The fixed table carries only identifiers and prices, with a payout of 0; the payout
            // comes from the config below.
            List<CurrencyProduct> list = GenerateMockAppStoreData ();
            // Gold, jewel and wood buttons are concatenated in that order, so an identifier listed
            // twice in the config produces two products.
            List<IAPCurrencyProduct> list2 = new List<IAPCurrencyProduct> ();
            list2.AddRange (Application.SystemServices.Repositories.Balancing.IAPStoreConfig.GoldButtons);
            list2.AddRange (Application.SystemServices.Repositories.Balancing.IAPStoreConfig.JewelButtons);
            list2.AddRange (Application.SystemServices.Repositories.Balancing.IAPStoreConfig.WoodButtons);

            GoldProducts = new List<CurrencyProduct> ();
            JewelsProducts = new List<CurrencyProduct> ();
            WoodProducts = new List<CurrencyProduct> ();

            foreach (IAPCurrencyProduct toolIAP in list2) {
                // Find returns the first table entry with the same identifier. Config buttons that
                // have no entry in the table are skipped without notice.
                CurrencyProduct currencyProduct = list.Find (x => x.Identifier == toolIAP.Identifier);
                if (currencyProduct != null) {
                    // Each new product merges the table's formatted price and price with the
                    // config's payout. The currency code is always "USD".
                    CurrencyProduct currencyProduct2 = new CurrencyProduct (currencyProduct.Identifier,
                        currencyProduct.FormattedPrice,
                        currencyProduct.Price,
                        "USD",
                        toolIAP.Payout
                    );

                    // Products are bucketed by the new product's CurrencyType, not by which config
                    // list the button came from. A type outside these three cases is added to no
                    // list.
                    switch (currencyProduct2.CurrencyType) {
                        case IAPCurrency.Gold:
                            GoldProducts.Add (currencyProduct2);
                            break;
                        case IAPCurrency.Jewels:
                            JewelsProducts.Add (currencyProduct2);
                            break;
                        case IAPCurrency.Wood:
                            WoodProducts.Add (currencyProduct2);
                            break;
                    }
                }
            }

            // List.Sort uses CurrencyProduct's default comparison, so the final order comes from
            // that type and not from config order.
            GoldProducts.Sort ();
            JewelsProducts.Sort ();
            WoodProducts.Sort ();
        }

        /// <summary>
        /// Builds a new list on each call with 22 entries: 7 gold and 7 jewel price tiers, plus 8
        /// wood tiers that add 2.99, 14.99 and 29.99 to the set.
        /// </summary>
        private List<CurrencyProduct> GenerateMockAppStoreData ()
        {
            var mockAppStoreData = new List<CurrencyProduct> ();

            var gi099 = new CurrencyProduct ("com.bridaro.dorrivio.g099", "$0.99", 0.99f, "USD", 0);
            mockAppStoreData.Add (gi099);
            var gi199 = new CurrencyProduct ("com.bridaro.dorrivio.g199", "$1.99", 1.99f, "USD", 0);
            mockAppStoreData.Add (gi199);
            var gi499 = new CurrencyProduct ("com.bridaro.dorrivio.g499", "$4.99", 4.99f, "USD", 0);
            mockAppStoreData.Add (gi499);
            var gi999 = new CurrencyProduct ("com.bridaro.dorrivio.g999", "$9.99", 9.99f, "USD", 0);
            mockAppStoreData.Add (gi999);
            var gi1999 = new CurrencyProduct ("com.bridaro.dorrivio.g1999", "$19.99", 19.99f, "USD", 0);
            mockAppStoreData.Add (gi1999);
            var gi4999 = new CurrencyProduct ("com.bridaro.dorrivio.g4999", "$49.99", 49.99f, "USD", 0);
            mockAppStoreData.Add (gi4999);
            var gi9999 = new CurrencyProduct ("com.bridaro.dorrivio.g9999", "$99.99", 99.99f, "USD", 0);
            mockAppStoreData.Add (gi9999);

            var ji099 = new CurrencyProduct ("com.bridaro.dorrivio.j099", "$0.99", 0.99f, "USD", 0);
            mockAppStoreData.Add (ji099);
            var ji199 = new CurrencyProduct ("com.bridaro.dorrivio.j199", "$1.99", 1.99f, "USD", 0);
            mockAppStoreData.Add (ji199);
            var ji499 = new CurrencyProduct ("com.bridaro.dorrivio.j499", "$4.99", 4.99f, "USD", 0);
            mockAppStoreData.Add (ji499);
            var ji999 = new CurrencyProduct ("com.bridaro.dorrivio.j999", "$9.99", 9.99f, "USD", 0);
            mockAppStoreData.Add (ji999);
            var ji1999 = new CurrencyProduct ("com.bridaro.dorrivio.j1999", "$19.99", 19.99f, "USD", 0);
            mockAppStoreData.Add (ji1999);
            var ji4999 = new CurrencyProduct ("com.bridaro.dorrivio.j4999", "$49.99", 49.99f, "USD", 0);
            mockAppStoreData.Add (ji4999);
            var ji9999 = new CurrencyProduct ("com.bridaro.dorrivio.j9999", "$99.99", 99.99f, "USD", 0);
            mockAppStoreData.Add (ji9999);

            var wi099 = new CurrencyProduct ("com.bridaro.dorrivio.w099", "$0.99", 0.99f, "USD", 0);
            mockAppStoreData.Add (wi099);
            var wi199 = new CurrencyProduct ("com.bridaro.dorrivio.w199", "$1.99", 1.99f, "USD", 0);
            mockAppStoreData.Add (wi199);
            var wi299 = new CurrencyProduct ("com.bridaro.dorrivio.w299", "$2.99", 2.99f, "USD", 0);
            mockAppStoreData.Add (wi299);
            var wi499 = new CurrencyProduct ("com.bridaro.dorrivio.w499", "$4.99", 4.99f, "USD", 0);
            mockAppStoreData.Add (wi499);
            var wi999 = new CurrencyProduct ("com.bridaro.dorrivio.w999", "$9.99", 9.99f, "USD", 0);
            mockAppStoreData.Add (wi999);
            var wi1499 = new CurrencyProduct ("com.bridaro.dorrivio.w1499", "$14.99", 14.99f, "USD", 0);
            mockAppStoreData.Add (wi1499);
            var wi2999 = new CurrencyProduct ("com.bridaro.dorrivio.w2999", "$29.99", 29.99f, "USD", 0);
            mockAppStoreData.Add (wi2999);
            var wi4999 = new CurrencyProduct ("com.bridaro.dorrivio.w4999", "$49.99", 49.99f, "USD", 0);
            mockAppStoreData.Add (wi4999);

            return mockAppStoreData;
        }

        /// <summary>
        /// Purchases complete inside PurchaseCurrencyProduct, so no transaction is ever waiting
        /// here.
        /// </summary>
        public void FinalizePendingTransactions ()
        {
            // Doesn't need to do anything.
        }

        /// <summary>
        /// No flag is kept on this object; the state lives with IAPHelper.
        /// </summary>
        public void EnableDoubledPayout (bool enabled)
        {
            IAPHelper.EnableDoublePayout (enabled);
        }
    }
}
