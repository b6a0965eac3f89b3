/*
 * Runs the currency store window. SetActiveCurrency takes a currency, records which bank to show,
 * fills up to six purchase buttons from the store service's product lists, and sets the bottom
 * spots and the tab to match. BuyButtonClicked starts one purchase at a time, and the buying flag
 * stays set until the IAP TransactionComplete message arrives. Init registers listeners for the
 * two transaction messages and OnDestroy removes them; they show and hide the connecting panel.
 * Every frame, Update reads the bank chosen by the last SetActiveCurrency to refresh the balance
 * text.
 */
using DG.Tweening;
using Sugar.Common;
using Sugar.Services.IAPStore;
using Sugar.Services.NativeX;
using Sugar.Service.IAPStore;
using Sugar.Services.Engine;
using Sugar.UI;
using Sugar.Services.HeyZap;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Sugar.UI.IAPStore
{
    public class IAPStoreWindowScript : WindowScript
    {
        /// <summary>
        /// Upper bound on the purchase buttons shown. The hiding loop in SetActiveCurrency indexes
        /// IAPButtons from MAX_BUTTONS - 1 downward, so the array needs at least this many entries.
        /// </summary>
        public const int MAX_BUTTONS = 6;
        public IAPCurrency ActiveCurrency { get; private set; }
        public IAPStoreTabGroupScript CurrencyTabGroup;
        public Text BankBalanceText;
        public IAPPurchaseButtonScript[] IAPButtons;
        public GameObject GoldBankImage;
        public GameObject JewelsBankImage;
        public GameObject WoodBankImage;
        public GameObject BottomSpotLeft;
        public GameObject BottomSpotCenter;
        public GameObject BottomSpotRight;
        public IAPStoreConnectingPanelScript ConnectingPanelScript;

        /// <summary>
        /// Set by SetBank and read by GetBank. While it is still null, GetBank falls to its default
        /// and returns Bank1.
        /// </summary>
        private string bankType;
        /// <summary>
        /// While set, BuyButtonClicked starts nothing more, and only TransactionComplete clears it.
        /// Close hides the connecting panel but leaves this flag as it is.
        /// </summary>
        private bool buying = false;

        void Update()
        {
            // The balance text is refreshed only while the engine state is Normal; in any other
            // state it keeps its last value.
            if (Application.SystemServices.EngineService.State == EngineState.Normal)
            {
                BankBalanceText.text = GetBank().GetBalanceAsString();
            }
        }

        void OnDestroy()
        {
            RemoveListeners();
        }

        public override void Init()
        {
            base.Init();
            // Listeners are registered here rather than in Awake, so transaction messages posted
            // before Init are not seen.
            CreateListeners();
        }

        private void CreateListeners()
        {
            Messages.Listen(MessageType.IAP, (Enum)IAPMessage.TransactionStarted, TransactionStarted);
            Messages.Listen(MessageType.IAP, (Enum)IAPMessage.TransactionComplete, TransactionComplete);
        }

        private void RemoveListeners()
        {
            Messages.Remove(MessageType.IAP, (Enum)IAPMessage.TransactionStarted, TransactionStarted);
            Messages.Remove(MessageType.IAP, (Enum)IAPMessage.TransactionComplete, TransactionComplete);
        }

        void TransactionStarted()
        {
            ConnectingPanelScript.Show();
        }

        private void TransactionComplete()
        {
            buying = false;
            ConnectingPanelScript.Hide();
        }

        /// <summary>
        /// Maps the name stored by SetBank to a bank: "Premium" gives Bank2 and "Wood" gives Bank3.
        /// "Standard", null or any other value reaches the default and gives Bank1.
        /// </summary>
        private AbstractObjects.Bank GetBank()
        {
            switch (bankType)
            {
                case "Premium":
                    return Application.SystemServices.GlobalData.Bank2;

                case "Wood":
                    return Application.SystemServices.GlobalData.Bank3;

                default:
                    return Application.SystemServices.GlobalData.Bank1;
            }
        }

        public override void Open(bool allowAnimation = true)
        {
            // The store visit is recorded on each Open call, before the base window opening runs.
            Application.SystemServices.AnalyticsService.RecordIAPStoreVisit();
            base.Open(allowAnimation);
        }

        public override void Close(bool allowAnimation = true)
        {
            base.Close(allowAnimation);
            // The connecting panel is hidden on close even if no TransactionComplete has arrived
            // yet.
            ConnectingPanelScript.Hide();
        }

        public void SetActiveCurrency(IAPCurrency currency)
        {
            ActiveCurrency = currency;
            // Switches the bank that Update reads for the balance text, along with the bank image
            // shown.
            SetBank(currency);

            IAPCurrencyPurchase[] iaps = GetIAPs(currency);
            IAPPurchaseButtonScript button;
            // Fills the first min(count, 6) buttons. For the wood list of three, buttons 0 to 2
            // are set up and shown.
            for (int i = 0; i < Math.Min(iaps.Length, MAX_BUTTONS); i++)
            {
                button = IAPButtons[i];
                button.SetCurrencyPurchase(iaps[i]);

                // Wood purchases stay visible but not clickable until the tutorial manager reports
                // TutorialModeEnum.A2 as completed. Buttons for other currencies are made
                // clickable on every refresh.
                if (iaps[i].Currency == IAPCurrency.Wood && Application.SystemServices.SystemManager.TutorialManager.IsCompleted(Sugar.Tutorial.TutorialModeEnum.A2) != true)
                {
                    IAPButtons[i].gameObject.GetComponent<Button>().interactable = false;
                }
                else
                {
                    IAPButtons[i].gameObject.GetComponent<Button>().interactable = true;
                }

                // The double payout display follows the IAPHelper.DoublePayoutEnabled flag at the
                // time of each refresh.
                button.EnableDoublePayout(IAPHelper.DoublePayoutEnabled);
                button.gameObject.SetActive(true);
            }

            // Hides the unused trailing buttons: with three products, i runs 5, 4, 3. With six or
            // more products the loop does not run.
            for (int i = MAX_BUTTONS - 1; i >= iaps.Length; i--)
            {
                button = IAPButtons[i];
                button.gameObject.SetActive(false);
            }

            // Receives the full product count, not the count capped at MAX_BUTTONS.
            SetButtonSpots(iaps.Length);
            CurrencyTabGroup.SetTab(currency);
        }

        /// <summary>
        /// Records the attempt for analytics, then calls Start on the purchase. While buying is
        /// set, further clicks do nothing.
        /// </summary>
        public void BuyButtonClicked(IAPCurrencyPurchase iapPurchase)
        {
            if (!buying)
            {
                buying = true;
                Application.SystemServices.AnalyticsService.RecordIAPPurchaseAttempt(iapPurchase.ProductIdentifier, iapPurchase.Currency.ToString());
                iapPurchase.Start();
            }
        }

        /// <summary>
        /// Wraps each product of the chosen currency in a new IAPCurrencyPurchase, keeping the
        /// service's order. Currencies other than Gold, Jewels and Wood give an empty array.
        /// </summary>
        private IAPCurrencyPurchase[] GetIAPs(IAPCurrency currencyType)
        {
            List<CurrencyProduct> products;
            switch (currencyType)
            {
                case IAPCurrency.Gold: products = Application.SystemServices.IAPStoreService.GoldProducts;
                break;

                case IAPCurrency.Jewels: products = Application.SystemServices.IAPStoreService.JewelsProducts;
                break;

                case IAPCurrency.Wood:
                products = Application.SystemServices.IAPStoreService.WoodProducts;
                // Only the first three wood products are offered. GetRange throws if the list
                // holds fewer than three.
                products = products.GetRange(0, 3);
                break;

                default: products = new List<CurrencyProduct>();
                break;
            }

            IAPCurrencyPurchase[] iaps = new IAPCurrencyPurchase[products.Count];
            var index = 0;
            foreach (CurrencyProduct p in products)
            {
                iaps[index++] = new IAPCurrencyPurchase(p);
            }

            return iaps;
        }

        /// <summary>
        /// For Gold, Jewels or Wood, sets bankType and shows exactly one bank image. Any other
        /// currency leaves both bankType and the images unchanged.
        /// </summary>
        private void SetBank(IAPCurrency currencyType)
        {
            switch (currencyType)
            {
                case IAPCurrency.Gold:
                    // "Standard" has no case in GetBank and reaches its default, Bank1.
                    bankType = "Standard";
                    GoldBankImage.SetActive(true);
                    JewelsBankImage.SetActive(false);
                    WoodBankImage.SetActive(false);
                    break;

                case IAPCurrency.Jewels:
                    bankType = "Premium";
                    GoldBankImage.SetActive(false);
                    JewelsBankImage.SetActive(true);
                    WoodBankImage.SetActive(false);
                    break;

                case IAPCurrency.Wood:
                    bankType = "Wood";
                    GoldBankImage.SetActive(false);
                    JewelsBankImage.SetActive(false);
                    WoodBankImage.SetActive(true);
                    break;
            }
        }

        /// <summary>
        /// Shows bottom spots by product count: 6 shows all three, 5 shows left and center, and 4
        /// shows only left. Any other count, including 0 to 3 or more than 6, hides all three.
        /// </summary>
        private void SetButtonSpots(int numIAPs)
        {
            switch (numIAPs)
            {
                case 6:
                    BottomSpotLeft.SetActive(true);
                    BottomSpotCenter.SetActive(true);
                    BottomSpotRight.SetActive(true);
                    break;

                case 5:
                    BottomSpotLeft.SetActive(true);
                    BottomSpotCenter.SetActive(true);
                    BottomSpotRight.SetActive(false);
                    break;

                case 4:
                    BottomSpotLeft.SetActive(true);
                    BottomSpotCenter.SetActive(false);
                    BottomSpotRight.SetActive(false);
                    break;

                default:
                    BottomSpotLeft.SetActive(false);
                    BottomSpotCenter.SetActive(false);
                    BottomSpotRight.SetActive(false);
                    break;
            }
        }
        public void OfferWallClickHandler()
        {
            // Asks the native ad service to show its offerwall placement.
            Application.SystemServices.NativeXService.ShowAd(NativeXPlacement.offerwall, true);
        }
    }
}
