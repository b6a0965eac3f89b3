/*
 * No-op IHeyZapService: the three play methods ignore their arguments and do nothing, while
 * GetCustomReward returns a new reward of 100 in whatever currency is asked for.
 */
using Sugar.Service.IAPStore;

namespace Sugar.Services.HeyZap
{
    public class MockHeyZapService : IHeyZapService
    {
        public void PlayInterstitial(string tag = null)
        {

        }

        public void PlayVideo(string tag = null)
        {

        }

        public void PlayRewardedVideo(string tag = null, CustomReward customReward = null)
        {

        }

        public CustomReward GetCustomReward(IAPCurrency currencyType)
        {
            return new CustomReward() 
            { 
                CurrencyType = currencyType,
                Payout = 100
            };
        }
    }
}
