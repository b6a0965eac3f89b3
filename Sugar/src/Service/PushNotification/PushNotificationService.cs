using System;
using System.Collections.Generic;
using System.Linq;
using Sugar.AbstractObjects.Timers;

namespace Sugar.Service.PushNotification
{
    /// <summary>
    /// The device's notification service. On pause it schedules one local notification for each running quest
    /// (Config.Quests) and each item on its way (Config.Delivery), at the time its timer ends, and hands each to the
    /// device. This device has no notification centre, so it records what it was asked (the registration and the
    /// notifications it holds) and logs it.
    /// </summary>
    public class PushNotificationService : IPushNotificationService
    {
        public bool IsRegistered { get; private set; }
        public List<string> Requests { get; private set; }

        /// <summary>
        /// The local notifications the device holds: the local time each fires at and its text.
        /// </summary>
        public List<KeyValuePair<DateTime, string>> Notifications { get; private set; }

        public PushNotificationService()
        {
            Requests = new List<string>();
            Notifications = new List<KeyValuePair<DateTime, string>>();
        }

        public void CancelAllNotifications()
        {
            Notifications.Clear();
            Record("CancelAllNotifications");
        }

        public void ScheduleAllNotifications()
        {
            Record("ScheduleAllNotifications");
            var services = Application.SystemServices;
            if (services.Config.Quests)
            {
                foreach (var quest in services.SystemManager.QuestManager.QuestsInProgress)
                {
                    Schedule(quest.QuestTimer, quest.ToolData.Name + " is complete.");
                }
            }
            if (services.Config.Delivery)
            {
                foreach (var item in services.SystemManager.ItemsManager.Controllers.Where(x => x.State.Current == "Delivery"))
                {
                    Schedule(item.DeliveryTimer, item.ToolData.StoreName + " has been delivered.");
                }
            }
        }

        public void RegisterForNotifications()
        {
            IsRegistered = true;
            Record("RegisterForNotifications");
        }

        private void Schedule(ITimer timer, string text)
        {
            if (timer != null)
            {
                var notification = new KeyValuePair<DateTime, string>(DateTime.Now.AddSeconds(timer.TimeRemaining), text);
                Notifications.Add(notification);
                UnityEngine.Debug.Log("PushNotificationService: local notification at " + notification.Key.ToString("s") + ": " + text);
            }
        }

        private void Record(string request)
        {
            Requests.Add(request);
            UnityEngine.Debug.Log("PushNotificationService: " + request);
        }
    }
}
