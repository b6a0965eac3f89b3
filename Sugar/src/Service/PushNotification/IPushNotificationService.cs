namespace Sugar.Service.PushNotification
{
    /// <summary>
    /// These methods cancel, schedule and register notifications.
    /// </summary>
    public interface IPushNotificationService
    {
        /// <summary>
        /// Cancels all notifications.
        /// </summary>
        void CancelAllNotifications();

        /// <summary>
        /// Schedules all notifications.
        /// Called on PAUSE of the engine, and on INIT of app
        /// </summary>
        void ScheduleAllNotifications();

        /// <summary>
        /// Registers for notifications. With the platform, ios, android, fire
        /// Applies to IOS and android only
        /// </summary>
        void RegisterForNotifications();
    }
}
