/*
 * Ad placements for ShowAd; offerwall is the only one, at 0.
 */
namespace Sugar.Services.NativeX
{
    public enum NativeXPlacement
    {
        offerwall
    }
}
