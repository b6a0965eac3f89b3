/*
 * A reward dialog that states an amount and a currency; SetPayoutAmout picks the currency word,
 * and OnClick closes the window, passing false to Close.
 */
using UnityEngine;
using UnityEngine.UI;
using Sugar.AbstractObjects;
using Sugar.Common;
using NativeXCurrency = Sugar.Service.IAPStore.IAPCurrency;

namespace Sugar.UI.MessageBox
{
	public class NativeXRewardCanvasScript : BaseCanvas
	{
		public Text payoutText;
	
		public static NativeXRewardCanvasScript Create(string layer, int sortingOrder)
		{
			var canvasObject = (GameObject)Object.Instantiate(Resources.Load("UI/MessageBox/Prefabs/NativeXRewardCanvas"));

			var canvasScript = canvasObject.GetComponent<NativeXRewardCanvasScript>();
			Initialize(canvasScript, layer, sortingOrder);
			return canvasScript;
		}	

		/// <summary>
		/// Set payout text based on prompt data
		/// </summary>
		public void SetPayoutAmout(int amount, NativeXCurrency currencyType)
		{
			// Values the switch does not name keep the default "jewels"; only Jewels with exactly
			// 1 becomes "jewel", and Gold and Wood never change with the amount.
			string currency = "jewels";
			switch(currencyType)
			{
				case NativeXCurrency.Gold:
					currency = "gold";
					break;
				case NativeXCurrency.Jewels:
					currency = amount == 1 ? "jewel" : "jewels";
					break;
				case NativeXCurrency.Wood:
					currency = "wood";
					break;
			}

			payoutText.text = string.Format("You've received {0} {1}.", amount, currency);
		}
        
        public void OnClick()
        {
            Window.Close(false);
        }
	}
}
