/*
 * No-op INativeXService: ShowAd always reports success and the reward methods do nothing.
 */
namespace Sugar.Services.NativeX
{
    public class MockNativeXService : INativeXService
    {
        public bool ShowAd(NativeXPlacement placement, bool fetchNowIfNeeded = false)
        {
            return true;
        }

        public void RedeemRewards() { }

        public void EnablePeriodicRewardCheck(bool enable) { }
    }
}
