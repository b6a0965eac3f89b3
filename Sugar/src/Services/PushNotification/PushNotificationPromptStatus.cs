/*
 * The push prompt status; NotShown is 0, the default before the prompt appears.
 */
namespace Sugar.Services.PushNotification
{
    public enum PushNotificationPromptStatus 
    {
        NotShown,
        Shown,
        Accepted
    }
}
