/*
 * Player settings are read-only properties that change only through their Set methods.
 * PushNotificationPrompt is an int, not a flag. Save is a separate call after changes.
 */
using UnityEngine;

namespace Sugar
{
    public interface IConfig
    {
        bool Quests { get; }
        bool Announcements { get; }
        bool Delivery { get; }
        bool Sounds { get; }
        bool Music { get; }
        int PushNotificationPrompt { get;}

        void SetQuests(bool on);
        void SetAnnouncements(bool on);
        void SetDelivery(bool on);
        void SetSounds(bool on);
        void SetMusic(bool on);
        void SetPushNotificationPrompt(int p);
        void Save();
    }
}
