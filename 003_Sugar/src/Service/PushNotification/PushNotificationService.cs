using System.Collections.Generic;

namespace Sugar.Service.PushNotification
{
    /// <summary>
    /// The device's notification service: this device has no notification centre, so it records what it was
    /// asked (the registration and whether the notifications stand scheduled) and logs it.
    /// </summary>
    public class PushNotificationService : IPushNotificationService
    {
        public bool IsRegistered { get; private set; }
        public bool NotificationsScheduled { get; private set; }
        public List<string> Requests { get; private set; }

        public PushNotificationService()
        {
            Requests = new List<string>();
        }

        public void CancelAllNotifications()
        {
            NotificationsScheduled = false;
            Record("CancelAllNotifications");
        }

        public void ScheduleAllNotifications()
        {
            NotificationsScheduled = true;
            Record("ScheduleAllNotifications");
        }

        public void RegisterForNotifications()
        {
            IsRegistered = true;
            Record("RegisterForNotifications");
        }

        private void Record(string request)
        {
            Requests.Add(request);
            UnityEngine.Debug.Log("PushNotificationService: " + request);
        }
    }
}
