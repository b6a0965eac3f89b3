/*
 * A starter pack reward dialog that prints the gold and jewel amounts and, on click, posts the
 * bank unlock-display message, plays the collect sound and closes.
 */
using Sugar.AbstractObjects;
using Sugar.Common;
using UnityEngine;
using UnityEngine.UI;

namespace Sugar.UI.IAPStore
{
    public class StarterRewardCanvasScript : BaseCanvas
    {
        public Text payoutText;

        public static StarterRewardCanvasScript Create(string layer, int sortingOrder)
        {
            var canvasObject = (GameObject)Object.Instantiate(Resources.Load("UI/IAPStore/Prefabs/StarterRewardCanvas"));

            var canvasScript = canvasObject.GetComponent<StarterRewardCanvasScript>();
            Initialize(canvasScript, layer, sortingOrder);
            return canvasScript;
        }

        /// <summary>
        /// Set payout text based on prompt data
        /// </summary>
        public void SetPayoutAmout(int gold, int jewels)
        {
            // The n0 format adds group separators and no decimals, so 12500 gold reads "12,500" in
            // a culture that uses commas; jewels stay plural even for 1.
            payoutText.text = string.Format("You've received {0:n0} gold and {1:n0} jewels.", gold, jewels);
        }

        public void OnClick()
        {
            Messages.Post(MessageType.Bank, BankMessage.UnlockDisplay);
            Application.SystemServices.AudioManager.PlaySound("collectui");
            Window.Close();
        }
    }

}
