/*
 * Shows the "not enough resources" prompt for one currency. SetStandard, SetPremium or SetWood
 * picks the header and icon, stores the currency, and fetches the matching video reward from the
 * video service to show its payout. The two buttons then use that state. GetMoreButtonHandler
 * sends Gold and Jewels to the store window on the same currency, while Wood leaves build or
 * design mode and restores the wall state. WatchVideoHandler plays the rewarded video with the
 * stored reward. One of the Set methods must run before either button handler, since customReward
 * starts unset.
 */
using Sugar.Services.HeyZap;
using Sugar.Services.IAPStore;
using Sugar.Service.IAPStore;
using Sugar.UI.IAPStore;
using UnityEngine;
using UnityEngine.UI;

namespace Sugar.UI.InsufficientResources
{
    public class InsufficientResourcesCanvasScript : BaseCanvas
    {
        public IAPCurrency ActiveCurrency { get; set; }
        public InsufficientResourcesWindowScript InsufficientResourcesWindow
        {
            get
            {
                return Window as InsufficientResourcesWindowScript;
            }
        }
        public GameObject StandardHeader;
        public GameObject StardardIcon;
        public GameObject PremiumHeader;
        public GameObject PremiumIcon;
        public GameObject WoodHeader;
        public GameObject WoodIcon;
        public Text Message;
        public Text VideoPayoutText;
        private readonly string defaultMessage = "Visit the marketplace or watch a video to get more.";
        private readonly string woodMessage = "Chop wood, visit the marketplace or watch a video to get more.";

        /// <summary>
        /// Set by each Set method and handed to PlayRewardedVideo, so the video's reward matches
        /// the currency chosen last.
        /// </summary>
        private CustomReward customReward;

        /// <summary>
        /// Loads the canvas prefab from Resources, takes its script, and lets BaseCanvas.Initialize
        /// place it on the given sorting layer and order.
        /// </summary>
        public static InsufficientResourcesCanvasScript Create(string layer, int sortingOrder)
        {
            GameObject canvasGameObject = (GameObject)Instantiate(Resources.Load("UI/InsufficientResources/Prefabs/InsufficientResourcesCanvas"));
            InsufficientResourcesCanvasScript script = canvasGameObject.GetComponent<InsufficientResourcesCanvasScript>();
            BaseCanvas.Initialize(script, layer, sortingOrder);
            return script;
        }

        public void SetStandard()
        {
            StandardHeader.SetActive(true);
            StardardIcon.SetActive(true);

            PremiumHeader.SetActive(false);
            PremiumIcon.SetActive(false);

            WoodHeader.SetActive(false);
            WoodIcon.SetActive(false);

            ActiveCurrency = IAPCurrency.Gold;
            // The payout text comes from the reward fetched here, so it shows the service's reward
            // for this currency at the time of the call.
            customReward = Application.SystemServices.HeyZapService.GetCustomReward(ActiveCurrency);

            VideoPayoutText.text = customReward.Payout.ToString();
        }

        public void SetPremium()
        {
            StandardHeader.SetActive(false);
            StardardIcon.SetActive(false);

            PremiumHeader.SetActive(true);
            PremiumIcon.SetActive(true);

            WoodHeader.SetActive(false);
            WoodIcon.SetActive(false);

            ActiveCurrency = IAPCurrency.Jewels;
            customReward = Application.SystemServices.HeyZapService.GetCustomReward(ActiveCurrency);

            VideoPayoutText.text = customReward.Payout.ToString();
        }

        public void SetWood()
        {
            StandardHeader.SetActive(false);
            StardardIcon.SetActive(false);

            PremiumHeader.SetActive(false);
            PremiumIcon.SetActive(false);

            WoodHeader.SetActive(true);
            WoodIcon.SetActive(true);

            ActiveCurrency = IAPCurrency.Wood;
            customReward = Application.SystemServices.HeyZapService.GetCustomReward(ActiveCurrency);

            VideoPayoutText.text = customReward.Payout.ToString();
        }

        public void GetMoreButtonHandler()
        {
            InsufficientResourcesWindowScript window = GetWindow() as InsufficientResourcesWindowScript;
            // The prompt window closes first, in both branches.
            window.Close();

            if (ActiveCurrency != IAPCurrency.Wood) 
            {
                ICanvas canvas = Application.SystemServices.SceneResources.UIManager.IAPStoreCanvas;
                IAPStoreWindowScript iapWindow = canvas.GetWindow() as IAPStoreWindowScript;

                // The currency is set before Open, so the store opens on the matching tab and
                // bank.
                iapWindow.SetActiveCurrency(ActiveCurrency);
                iapWindow.Open();
            }
            else
            {
                // For wood, the prompt ends build or design mode and restores the wall state
                // instead of opening the store.
                window.SetCloseState();
                Application.SystemServices.GlobalData.RestoreWallState();
            }
        }

        public void WatchVideoHandler()
        {
            // The video is requested before the window closes.
            Application.SystemServices.HeyZapService.PlayRewardedVideo(HeyzapTags.OnInsufficientResources, customReward);
            Window.Close();
        }
    }
}
