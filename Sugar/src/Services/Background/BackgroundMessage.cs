/*
 * Background messages: entering the background, resuming, quick resume and related completion
 * checks.
 */
using Sugar.Common;

namespace Sugar.Services.Background
{
    [MessageEnum]
    public enum BackgroundMessage
    {
        EnteringBackground,
        Resumed,
        EnterBackgroundComplete,
        RestartCheckComplete,
        PlaySessionValidationComplete,
        QuickResume
    }
}
