/*
 * App stores named for analytics: AMAZON at 0, APPLE, and GOOGLE.
 */
namespace Sugar.Services.Analytics
{
    public enum IAPStore
    {
        AMAZON,
        APPLE,
        GOOGLE
    };
}
