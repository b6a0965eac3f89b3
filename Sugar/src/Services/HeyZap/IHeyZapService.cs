/*
 * Plays interstitial, video or rewarded video ads with an optional tag. GetCustomReward builds the
 * reward for a currency.
 */
using Sugar.Service.IAPStore;

namespace Sugar.Services.HeyZap
{
    public interface IHeyZapService
    {
        void PlayInterstitial(string tag = null);
        void PlayVideo(string tag = null);
        void PlayRewardedVideo(string tag = null, CustomReward customReward = null);
        CustomReward GetCustomReward(IAPCurrency currencyType);
    }
}
