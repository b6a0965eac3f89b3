/*
 * Shows an ad placement and returns a bool. It also toggles periodic reward checks and redeems
 * rewards.
 */
namespace Sugar.Services.NativeX
{
    public interface INativeXService
    {
        bool ShowAd(NativeXPlacement placement, bool fetchNowIfNeeded = false);
        void EnablePeriodicRewardCheck(bool enable);
        void RedeemRewards();
    }
}
