/*
 * A purchase reward dialog. SetPayoutAmout formats an amount with a currency word chosen by
 * GetConjugatedCurrencyType, and OnClick posts a bank unlock-display message, plays the collect
 * sound and closes the window.
 */
using UnityEngine;
using UnityEngine.UI;
using Sugar.AbstractObjects;
using Sugar.Common;
using IAPCurrency = Sugar.Service.IAPStore.IAPCurrency;

namespace Sugar.UI.IAPStore
{
    public class IAPRewardCanvasScript : BaseCanvas
    {
        public Text payoutText;

        public static IAPRewardCanvasScript Create(string layer, int sortingOrder)
        {
            var canvasObject = (GameObject)Object.Instantiate(Resources.Load("UI/IAPStore/Prefabs/IAPRewardCanvas"));

            var canvasScript = canvasObject.GetComponent<IAPRewardCanvasScript>();
            Initialize(canvasScript, layer, sortingOrder);
            return canvasScript;
        }

        /// <summary>
        /// Set payout text based on prompt data
        /// </summary>
        public void SetPayoutAmout(int amount, IAPCurrency currencyType)
        {
            // For example, 5 Gold gives "You've received 5 gold." and 1 Jewels gives "You've
            // received 1 jewel."
            payoutText.text = string.Format("You've received {0} {1}.", amount, GetConjugatedCurrencyType(amount, currencyType));
        }

        /// <summary>
        /// Only jewels change with the count: exactly 1 gives the singular, and any other amount,
        /// including 0 or a negative, gives the plural.
        /// </summary>
        private string GetConjugatedCurrencyType(int amount, IAPCurrency currencyType)
        {
            string response;
            if (currencyType == IAPCurrency.Jewels)
            {
                if (amount == 1)
                {
                    response = "jewel";
                }
                else
                {
                    response = "jewels";
                }
            }
            else
            {
                // For currencies other than jewels, Gold maps to "gold" and any other value falls
                // through to "wood", whatever the amount.
                switch (currencyType)
                {
                    case IAPCurrency.Gold:
                        response = "gold";
                        break;
                    case IAPCurrency.Jewels:
                        response = "jewels";
                        break;
                    default:
                        response = "wood";
                        break;
                }
            }
            return response;
            
        }

        public void OnClick()
        {
            // Posts the bank message and plays the sound before closing, the same sequence the
            // starter reward dialog uses.
            Messages.Post(MessageType.Bank, BankMessage.UnlockDisplay);
            Application.SystemServices.AudioManager.PlaySound("collectui");
            Window.Close();
        }
    }

}
