/*
 * Drives one purchase button in the in-app store. SetCurrencyPurchase binds an
 * IAPCurrencyPurchase, fills the payout and cost text, toggles the badges and shows the icon for
 * its currency. ClickHandler passes that bound purchase back to the store window, so binding must
 * come before any click. EnableDoublePayout starts or stops an endless pulse on the alert label
 * and keeps the running tween so it can kill it later.
 */
using DG.Tweening;
using Sugar.AbstractObjects;
using Sugar.Service.IAPStore;
using Sugar.Tutorial;
using UnityEngine;
using UnityEngine.UI;

namespace Sugar.UI.IAPStore
{
    public class IAPPurchaseButtonScript : MonoBehaviour
    {
        public IAPStoreWindowScript IAPStoreWindow;
        
        public Image GoldImage;
        public Image JewelsImage;
        public Image WoodImage;
        public Image LockImage;
        
        public TextWrapper PayoutText;
        public TextWrapper CostText;
        public GameObject PopularBadge;
        public GameObject ValueBadge;

        public IAPCurrencyPurchase CurrencyPurchase { get; private set; }

        public int Position;

        public GameObject DoubleAlertText;
        
        /// <summary>
        /// Copy of the modified payout taken at bind time; later payout changes don't reach it
        /// until the button is bound again.
        /// </summary>
        private int payout;
        private bool doubleEnabled;
        
        /// <summary>
        /// Handle to the running pulse; it lets a repeat enable or a disable stop the old tween
        /// before touching the scale.
        /// </summary>
        private Tween doubleAlertTween;
        
        public void SetCurrencyPurchase (IAPCurrencyPurchase currencyPurchase)
        {
            this.CurrencyPurchase = currencyPurchase;

            // "n0" gives whole numbers with group separators; for example, 12500 shows as "12,500"
            // under a culture that groups with commas.
            this.PayoutText.text = string.Format ("{0:n0}", currencyPurchase.ModifiedPayout);
            this.CostText.text = currencyPurchase.Cost;

            this.payout = currencyPurchase.ModifiedPayout;
            
            this.PopularBadge.SetActive (currencyPurchase.Popular);
            this.ValueBadge.SetActive (currencyPurchase.Value);
            
            // Clears every icon and the lock first, so a button reused for another currency
            // doesn't keep the previous icon.
            this.DisableImages ();

            switch (currencyPurchase.Currency) {
            case IAPCurrency.Gold:
                this.GoldImage.gameObject.SetActive (true);
                break;
            case IAPCurrency.Jewels:
                this.JewelsImage.gameObject.SetActive (true);
                break;
            case IAPCurrency.Wood:
                // The wood icon is shown in both branches; only the lock overlay depends on
                // whether tutorial A2 is completed.
                if (Application.SystemServices.SystemManager.TutorialManager.IsCompleted (TutorialModeEnum.A2)) {
					this.WoodImage.gameObject.SetActive(true);
					this.LockImage.gameObject.SetActive(false);
				} else {
					this.WoodImage.gameObject.SetActive(true);
					this.LockImage.gameObject.SetActive(true);
				}

                break;
            }
        }

        public void ClickHandler ()
        {
            this.IAPStoreWindow.BuyButtonClicked (this.CurrencyPurchase);
        }
        
        public void EnableDoublePayout (bool enabled)
        {
            this.doubleEnabled = enabled;
            
            if (enabled)
            {
                this.DoubleAlertText.SetActive (true);
                // Killing the old tween first keeps two tweens from driving the same scale when
                // enable is called twice.
                if (this.doubleAlertTween != null)
                {
                    this.doubleAlertTween.Kill ();
                }
                
                // Resets to scale 1 so each new pulse starts from the same size and not from where
                // the last one stopped.
                this.DoubleAlertText.transform.localScale = Vector3.one;
                // Scales up to 1.1 over 0.45 s, then back. The loop count of -1 repeats forever,
                // so one grow-and-shrink cycle takes 0.9 s.
                this.doubleAlertTween = this.DoubleAlertText.transform.DOScale (new Vector3 (1.1f, 1.1f, 1f), 0.45f)
                        .SetEase (Ease.InOutSine).SetLoops (-1, LoopType.Yoyo).Play ();
            }
            else
            {
                if (this.doubleAlertTween != null)
                {
                    this.doubleAlertTween.Kill ();
                    this.doubleAlertTween = null;
                }
                
                // A killed tween leaves the label at whatever scale it had reached, so the scale
                // is reset before hiding.
                this.DoubleAlertText.transform.localScale = Vector3.one;
                this.DoubleAlertText.SetActive (false);
            }
        }

        private void DisableImages ()
        {
            this.GoldImage.gameObject.SetActive (false);
            this.JewelsImage.gameObject.SetActive (false);
            this.WoodImage.gameObject.SetActive (false);
            this.LockImage.gameObject.SetActive (false);
        }
    }
}
