/*
 * Drives in-app purchases from start to payout. StartTransaction optionally records the product
 * for double payout and asks the store service to buy one unit. CompleteTransaction pays out at
 * once if a play session is loaded, and otherwise queues the transaction until
 * CompletePendingTransactions runs. PayoutTransaction routes a successful purchase to the starter
 * pack, item bundle or currency path, reading the product kind from markers such as ".g" or ".i"
 * inside the id. Currency payouts are scaled by player level and doubled when the session flag or
 * the tracker calls for it.
 */
using Sugar;
using Sugar.AbstractObjects;
using Sugar.AbstractObjects.Storages;
using Sugar.Common;
using Sugar.Service.IAPStore;
using Sugar.Services.IAPStore;
using Sugar.UI;
using Sugar.UI.IAPStore;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using Sugar.WorldObjects.Items;

namespace Sugar.Services.IAPStore
{
    public static class IAPHelper
    {
        /// <summary>
        /// Transaction queue.
        /// </summary>
        static List<Transaction> pendingTransactions = new List<Transaction>();

        /// <summary>
        /// Handles double gold payout iap.
        /// </summary>
        static DoublePayOutTracker doublePayOutTracker = new DoublePayOutTracker("dorrivio_DPOT");

        /// <summary>
        /// When enabled, double the payout for this session.
        /// </summary>
        public static bool DoublePayoutEnabled { get; private set; }

        /// <summary>
        /// Level to begin modifying gold IAP payouts.
        /// </summary>
        const int LEVEL_TO_BEGIN_MODIFYING_GOLD_IAP_PAYOUTS = 11;

        /// <summary>
        /// Sets the session-wide flag read by StartTransaction and GetModifiedPayout; it starts
        /// false and lives only in memory.
        /// </summary>
        public static void EnableDoublePayout(bool enable)
        {
            DoublePayoutEnabled = enable;
        }

        /// <summary>
        /// Starts a purchase transaction for the given product.
        /// </summary>
        /// <param name="ProductIdentifier"></param>
        public static void StartTransaction(string ProductIdentifier)
        {
            // Recording the id when the purchase starts lets the payout still double if the flag
            // is turned off before the store completes the purchase; RedeemIAP removes the id once
            // it has paid.
            if (DoublePayoutEnabled)
            {
                doublePayOutTracker.Add(ProductIdentifier);
            }

            // Post message
            Messages.Post(MessageType.IAP, IAPMessage.TransactionStarted);

            // Start transaction
            Application.SystemServices.IAPStoreService.PurchaseCurrencyProduct(ProductIdentifier, 1);
        }
        
        /// <summary>
        /// The TransactionComplete message is posted in both branches, even when the payout itself
        /// is deferred.
        /// </summary>
        public static void CompleteTransaction(Transaction transaction)
        {
            // Handle transaction immediately if save file is loaded, otherwise queue it to be completed on load.
            if (Application.SystemServices.PlayerService.IsPlaySessionLoaded)
            {
                PayoutTransaction(transaction);
            }
            else
            {
                // Queued transactions are paid in arrival order by CompletePendingTransactions.
                pendingTransactions.Add(transaction);
            }

            // Post message
            Messages.Post(MessageType.IAP, IAPMessage.TransactionComplete);
        }

        /// <summary>
        /// Pays every queued transaction, then empties the queue; nothing may add to
        /// pendingTransactions while the loop runs, because changing a List during foreach throws.
        /// </summary>
        public static void CompletePendingTransactions()
        {
            // Complete pending transactions.
            foreach (var transaction in pendingTransactions)
            {
                PayoutTransaction(transaction);
            }
            pendingTransactions.Clear();
        }

        /// <summary>
        /// Only transactions with no error text and state Purchased pay anything; all others are
        /// dropped without a retry.
        /// </summary>
        public static void PayoutTransaction(Transaction transaction) 
        {
            // If the transaction was successful, give relevant rewards.
            if (string.IsNullOrEmpty(transaction.Error) && 
                transaction.State == TransactionState.Purchased)
            {
                // Handle Starter Pack
                if (GetCurrencyType(transaction.ProductIdentifier) == IAPCurrency.StarterPack)
                {
                    // StarterPack is GetCurrencyType's fallback, so this branch takes any id with
                    // none of the .g, .j, .w or .i markers.
                    RedeemStarterPack();
                }
                else if (ItemBundles.IsItemBundle(transaction.ProductIdentifier))
                {
                    // An id containing .i lands here even when it also holds .g, .j or .w, because
                    // GetCurrencyType has already returned that currency rather than StarterPack
                    // above.
                    RedeemItemBundle(transaction.ProductIdentifier);
                }
                else
                {
                    CurrencyProduct currencyProduct = GetCurrencyProduct(transaction);
                    RedeemIAP(currencyProduct);
                }
            }
        }

        /// <summary>
        /// Credits the gold and jewel amounts taken from the analytics service, and shows the
        /// reward canvas and plays the sound before the banks change; no level scaling or doubling
        /// applies.
        /// </summary>
        static void RedeemStarterPack()
        {
            Sugar.AbstractObjects.Bank bank1 = GetBank(IAPCurrency.Gold);
            Sugar.AbstractObjects.Bank bank2 = GetBank(IAPCurrency.Jewels);

            int gold = Application.SystemServices.AnalyticsService.StarterPackGold;
            int jewels = Application.SystemServices.AnalyticsService.StarterPackJewels;

            // Posted before either balance changes, in the same order that RedeemIAP uses.
            Messages.Post(MessageType.Bank, BankMessage.LockDisplay);

            // Send currency amount & type to display in UI
            StarterRewardCanvasScript starterCanvas = Application.SystemServices.SceneResources.UIManager.StarterRewardCanvas as StarterRewardCanvasScript;
            starterCanvas.SetPayoutAmout(gold, jewels);

            // Open canvas
            starterCanvas.GetWindow().Open(true);
            Application.SystemServices.AudioManager.PlaySound("taskcomplete");

            // Give currency
            bank1.Balance += gold;
            bank2.Balance += jewels;
        }

        /// <summary>
        /// Creates one storage object per list entry, so a repeated id yields that many copies. An
        /// id with no known bundle gives an empty list, which creates nothing but still opens the
        /// canvas.
        /// </summary>
        static void RedeemItemBundle(string productID)
        {
            string[] itemList = ItemBundles.GetItemList(productID);
            foreach (string item in itemList)
            {
                Sugar.WorldObjects.Items.ArtAssetObject artAssetObject = Application.SystemServices.Repositories.ArtAssetObjectRepository[item.ToLower()];
                StorageRuntime storageRuntime = new StorageRuntime()
                {
                    Name = artAssetObject.Name,
                    ControllerType = string.Empty,
                    QuestReward = false,
                    TimeRemaining = 0,
                    State = "Normal"
                };
                // Each object gets a fresh id from the player service before it is handed to the
                // storage manager.
                storageRuntime.Id = Application.SystemServices.PlayerService.GenerateId();
                Application.SystemServices.SystemManager.StorageManager.Create(storageRuntime);
            }

            ItemBundleRewardCanvasScript itemBundleCanvas = Application.SystemServices.SceneResources.UIManager.ItemBundleRewardCanvas as ItemBundleRewardCanvasScript;
            itemBundleCanvas.SetUnlockedItems(itemList);

            itemBundleCanvas.GetWindow().Open(true);
            Application.SystemServices.AudioManager.PlaySound("taskcomplete");
        }

        /// <summary>
        /// Return the currency type from an IAP product string.
        /// </summary>
        public static IAPCurrency GetCurrencyType(string productID)
        {
            // Checks run in this order and the first match wins; for example, an id containing
            // both .g and .i returns Gold.
            if (productID.Contains(".g"))
            {
                return IAPCurrency.Gold;
            }
            if (productID.Contains(".j"))
            {
                return IAPCurrency.Jewels;
            }
            if (productID.Contains(".w"))
            {
                return IAPCurrency.Wood;
            }
            if (productID.Contains(".i"))
            {
                return IAPCurrency.ItemBundle;
            }
            return IAPCurrency.StarterPack;
        }

        /// <summary>
        /// Return cost of IAP product string in USD (e.g. Return 99 from a product string ending in .gold10k.99) 
        /// </summary>
        public static int GetUSDCost(string productID)
        {            
            // Get last item in the split array, this is the cost in USD.
            string[] split = productID.Split('.');
            // Only the last dot-separated segment is used; an id with no dot uses the whole
            // string.
            string usdCost = split.Last();

            // Strip out all non-numeric characters
            Regex regex = new Regex(@"[^\d]");
            // Removes every non-digit, so a last segment of "99usd" gives "99" and "tier2" gives
            // "2".
            string numericUsdCost = regex.Replace(usdCost, "");

            int usdCostInt;
            // Parsing fails for an empty result or for a number too large for int, and the cost
            // then falls back to 0.
            if (!int.TryParse(numericUsdCost, out usdCostInt))
            {
                usdCostInt = 0;
            }

            return usdCostInt;
        }

        /// <summary>
        /// Gets the modified payout for an IAP based on user's level.
        /// </summary>
        /// <param name="productID"></param>
        public static int GetModifiedPayout(string productID)
        {
            // Stays 0 when the id is not in the gold, jewel or wood product lists, which includes
            // starter packs and item bundles.
            int modifiedPayout = 0;
            CurrencyProduct currencyProduct = GetCurrencyProduct(productID);
            if (currencyProduct != null)
            {
                modifiedPayout = GetModifiedPayout(currencyProduct.CurrencyType, currencyProduct.Payout, productID);
            }
            return modifiedPayout;
        }

        /// <summary>
        /// Payout is base + base * effective level * modifier, where Convert.ToInt32 rounds the
        /// float part to nearest with ties to even (2.5 becomes 2). The result is then doubled if
        /// the session flag is on or the tracker holds productId.
        /// </summary>
        public static int GetModifiedPayout(IAPCurrency currencyType, int basePayout, string productId = null) 
        { 
            // Impose different modifiers on different Currency types
            float modifier = 0;
            int playerLevel = Application.SystemServices.GlobalData.Level.CurrentLevel;
            // Jewels and wood use the current level minus one, so level 1 gives no bonus; for
            // example, jewels at level 5 with modifier 0.2 and base 100 give 100 + 100 * 4 * 0.2 =
            // 180.
            int levelWhichModifierIsApplied = playerLevel - 1;

            // StarterPack and ItemBundle match no case and keep modifier 0, so they return the
            // base payout.
            switch (currencyType)
            {
                case IAPCurrency.Gold:
                    modifier = Application.SystemServices.Repositories.Balancing.IAPStoreConfig.GoldModifier;

                    // Gold payouts do not begin to modify until player level 11, then every level thereafter.
                    if (playerLevel >= LEVEL_TO_BEGIN_MODIFYING_GOLD_IAP_PAYOUTS)
                    {
                        // Gold counts levels from 11 upward: level 11 gives 1 and level 15 gives
                        // 5, so base 1000 with modifier 0.1 pays 1000 + 500 = 1500; below level 11
                        // it pays the base.
                        levelWhichModifierIsApplied = playerLevel - LEVEL_TO_BEGIN_MODIFYING_GOLD_IAP_PAYOUTS + 1;
                    }
                    else
                    {
                        levelWhichModifierIsApplied = 0;
                    }
                    break;

                case IAPCurrency.Jewels:
                    modifier = Application.SystemServices.Repositories.Balancing.IAPStoreConfig.JewelModifier;
                    break;

                case IAPCurrency.Wood:
                    modifier = Application.SystemServices.Repositories.Balancing.IAPStoreConfig.WoodModifier;
                    break;
            }

            // base + [base * current level * modifier]
            int total = basePayout + Convert.ToInt32(basePayout * levelWhichModifierIsApplied * modifier);
            // A null productId leaves doubling to the session flag unless a null id was added to
            // the tracker.
            if (DoublePayoutEnabled || doublePayOutTracker.Contains(productId))
            {
                // Doubling applies after level scaling, so the 1500 gold example becomes 3000.
                total *= 2;
            }
            return total;
        }

        /// <summary>
        /// Adds IAP currency to bank. Triggers IAP reward canvas.
        /// </summary>
        static void RedeemIAP(CurrencyProduct currencyProduct)
        {
            // Get relevant currency bank
            Sugar.AbstractObjects.Bank bank = GetBank(currencyProduct.CurrencyType);

            // Get payout amount for IAP.
            int modifiedPayout = GetModifiedPayout(currencyProduct.Identifier);

            // Removed only after the payout has been computed, so the recorded doubling applies to
            // this purchase and not to later purchases of the same product.
            doublePayOutTracker.Remove(currencyProduct.Identifier);

            Messages.Post(MessageType.Bank, BankMessage.LockDisplay);

            // Send currency amount & type to display in UI
            IAPRewardCanvasScript iapReward = Application.SystemServices.SceneResources.UIManager.IAPRewardCanvas as IAPRewardCanvasScript;
            iapReward.SetPayoutAmout(modifiedPayout, currencyProduct.CurrencyType);

            // Open canvas
            iapReward.GetWindow().Open(true);
            Application.SystemServices.AudioManager.PlaySound("taskcomplete");

            // Give currency
            bank.Balance += modifiedPayout;
        }

        static CurrencyProduct GetCurrencyProduct(Transaction transaction)
        {
            return GetCurrencyProduct(transaction.ProductIdentifier);
        }

        /// <summary>
        /// Returns null for starter packs, item bundles and any id missing from its currency's
        /// product list, since Find yields null when nothing matches.
        /// </summary>
        static CurrencyProduct GetCurrencyProduct(string productIdentifier)
        {
            CurrencyProduct currencyProduct = null;
            
            IAPCurrency currency = GetCurrencyType(productIdentifier);
            switch(currency)
            {
                case IAPCurrency.Gold:
                    currencyProduct = Application.SystemServices.IAPStoreService.GoldProducts.Find(product => product.Identifier == productIdentifier);
                    break;
                case IAPCurrency.Jewels:
                    currencyProduct = Application.SystemServices.IAPStoreService.JewelsProducts.Find(product => product.Identifier == productIdentifier);
                    break;
                case IAPCurrency.Wood:
                    currencyProduct = Application.SystemServices.IAPStoreService.WoodProducts.Find(product => product.Identifier == productIdentifier);
                    break;
            }
            return currencyProduct;
        }

        /// <summary>
        /// Gold, jewels and wood map to Bank1, Bank2 and Bank3; any other type gets null.
        /// </summary>
        static Sugar.AbstractObjects.Bank GetBank(IAPCurrency currencyType)
        {
            switch (currencyType)
            {
                case IAPCurrency.Gold:
                    return Application.SystemServices.GlobalData.Bank1;
                case IAPCurrency.Jewels:
                    return Application.SystemServices.GlobalData.Bank2;
                case IAPCurrency.Wood:
                    return Application.SystemServices.GlobalData.Bank3;
                default:
                    break;
            }
            return null;
        }
    }
}
