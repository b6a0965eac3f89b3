/*
 * Fixed tag strings for ad placements, exposed as read-only static properties that return the same
 * literal on every read.
 */
namespace Sugar.Services.HeyZap
{
    public static class HeyzapTags
    {
        public static string OnLaunch
        {
            get { return "designthiscastle_onlaunch"; }
        }

        public static string InGame
        {
            get { return "designthiscastle_ingame"; }
        }

        public static string OnInsufficientResources
        {
            get { return "designthiscastle_onInsufficientResources"; }
        }
    }
}
