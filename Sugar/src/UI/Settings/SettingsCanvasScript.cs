using UnityEngine;

namespace Sugar.UI.Settings
{
    /// <summary>
    /// Settings screen: each toggle shows one Config flag, and changing it writes Config at once.
    /// </summary>
    public class SettingsCanvasScript : BaseCanvas
    {
        public UIToggleButton SoundsToggle;
        public UIToggleButton MusicToggle;
        public UIToggleButton QuestsToggle;
        public UIToggleButton AnnouncementsToggle;
        public UIToggleButton DeliveryToggle;

        public static SettingsCanvasScript Create(string layer, int sortingOrder)
        {
            var canvasObject = (GameObject)Instantiate(Resources.Load("UI/Settings/Prefabs/SettingsCanvas"));
            var canvasScript = canvasObject.GetComponent<SettingsCanvasScript>();
            Initialize(canvasScript, layer, sortingOrder);
            return canvasScript;
        }

        /// <summary>
        /// Shows the saved settings without raising the toggles' change events.
        /// </summary>
        public void SetToggles()
        {
            IConfig config = Application.SystemServices.Config;
            SoundsToggle.SetState(config.Sounds, false);
            MusicToggle.SetState(config.Music, false);
            QuestsToggle.SetState(config.Quests, false);
            AnnouncementsToggle.SetState(config.Announcements, false);
            DeliveryToggle.SetState(config.Delivery, false);
        }

        /// <summary>
        /// The player accepted push notifications: every kind of notification is turned on.
        /// </summary>
        public void SetNotifications()
        {
            IConfig config = Application.SystemServices.Config;
            config.SetQuests(true);
            config.SetAnnouncements(true);
            config.SetDelivery(true);
            SetToggles();
        }

        public void OnSoundsChanged(bool on)
        {
            Application.SystemServices.Config.SetSounds(on);
        }

        public void OnMusicChanged(bool on)
        {
            Application.SystemServices.Config.SetMusic(on);
        }

        public void OnQuestsChanged(bool on)
        {
            Application.SystemServices.Config.SetQuests(on);
        }

        public void OnAnnouncementsChanged(bool on)
        {
            Application.SystemServices.Config.SetAnnouncements(on);
        }

        public void OnDeliveryChanged(bool on)
        {
            Application.SystemServices.Config.SetDelivery(on);
        }

        public void CloseClick()
        {
            Window.Close();
        }
    }
}
