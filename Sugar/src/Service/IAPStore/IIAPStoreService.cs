/*
 * An in-app store with gold, jewel and wood product lists. It buys a product by identifier and
 * quantity, finalizes pending transactions, and toggles doubled payouts.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Sugar.Service.IAPStore
{
    public interface IIAPStoreService
    {
        List<CurrencyProduct> GoldProducts { get; }
        List<CurrencyProduct> JewelsProducts { get; }
        List<CurrencyProduct> WoodProducts { get; }

        void PurchaseCurrencyProduct(string identifier, int quantity);
        void Initialize();
        void FinalizePendingTransactions();
        void EnableDoubledPayout(bool enabled);
    }
}
