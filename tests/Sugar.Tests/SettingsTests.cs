using Sugar.Audio;
using Sugar.Service.PushNotification;
using Sugar.Services.PushNotification;
using Sugar.UI;
using Sugar.UI.MyKingdom;
using Sugar.UI.Settings;
using UnityEngine;
using Xunit;

namespace Sugar.Tests
{
    /// <summary>
    /// The push prompt and the settings screen: what the player chooses is saved in the config and kept
    /// across a restart; the push service is registered and the sounds and music follow the toggles.
    /// </summary>
    [Collection("Game")]
    public class SettingsTests
    {
        static ISystemServices Services { get { return Application.SystemServices; } }
        static UIManager UI { get { return Services.SceneResources.UIManager; } }

        static SettingsCanvasScript OpenSettings()
        {
            Game.Press<HudMainCanvasScript>().OnMyKingdomPressed();
            Game.Frames(30);
            Game.Press<MyKingdomWindowScript>().SettingsButtonHandler();
            Game.Frames(30);
            return (SettingsCanvasScript)UI.SettingsCanvas;
        }

        [Fact]
        public void AcceptingThePushPromptRegistersTheDeviceAndTurnsOnEveryNotificationKeptAcrossARestart()
        {
            Game.Start();
            var push = (PushNotificationService)Services.PushNotificationService;
            Assert.False(push.IsRegistered);
            UI.PushNotificationCanvas.GetWindow().Open(true);
            Game.Frames(30);
            Assert.Equal((int)PushNotificationPromptStatus.Shown, Services.Config.PushNotificationPrompt);
            ((PushNotificationCanvasScript)UI.PushNotificationCanvas).OnClick();
            Game.Frames(30);
            Assert.True(push.IsRegistered);

            var settings = OpenSettings();
            Assert.True(settings.QuestsToggle.State && settings.AnnouncementsToggle.State && settings.DeliveryToggle.State);
            settings.OnDeliveryChanged(false);

            Game.Start(Game.Folder, false);
            var config = Services.Config;
            Assert.Equal((int)PushNotificationPromptStatus.Accepted, config.PushNotificationPrompt);
            Assert.True(config.Quests && config.Announcements && !config.Delivery);
            push = (PushNotificationService)Services.PushNotificationService;
            Assert.Equal(new[] { "RegisterForNotifications", "CancelAllNotifications" }, push.Requests);
            Assert.False(OpenSettings().DeliveryToggle.State);
        }

        [Fact]
        public void MusicAndSoundsPlayThroughTheEngineAndTheirTogglesStopThemAndAreSaved()
        {
            Game.Start();
            var audio = (AudioManager)Services.AudioManager;
            Assert.True(audio.Started);
            Game.Frames(330);
            Assert.Equal("Song1", audio.ActiveMusic.Source.clip.name);
            var sounds = audio.ActiveSounds.transform;
            var settings = OpenSettings();
            audio.PlaySound("uidefault");
            Assert.Equal(1, sounds.childCount);
            Assert.Equal("uidefault", sounds.GetChild(0).GetComponent<AudioSource>().clip.name);
            Game.Frames(2);
            Assert.Equal(0, sounds.childCount);

            settings.OnSoundsChanged(false);
            settings.OnMusicChanged(false);
            audio.PlaySound("uidefault");
            Assert.Equal(0, sounds.childCount);

            Game.Start(Game.Folder, false);
            audio = (AudioManager)Services.AudioManager;
            Assert.False(Services.Config.Sounds || Services.Config.Music || audio.Started);
            audio.PlaySound("uidefault");
            Assert.Equal(0, audio.ActiveSounds.transform.childCount);
            settings = OpenSettings();
            Assert.False(settings.SoundsToggle.State || settings.MusicToggle.State);
            settings.OnMusicChanged(true);
            Assert.Equal("Song1", audio.ActiveMusic.Source.clip.name);
        }

        [Fact]
        public void ABlockingSoundDropsBlockableOnesUntilItEndsYetTheirCallbacksRun()
        {
            Game.Start();
            var audio = (AudioManager)Services.AudioManager;
            var sounds = audio.ActiveSounds.transform;
            bool announced = false, dropped = false;
            audio.PlaySound("announce", true, true, true, () => announced = true);
            Assert.True(audio.Blocked);
            audio.PlaySound("uidefault", false, false, true, () => dropped = true);
            Assert.True(dropped);
            Assert.Equal(1, sounds.childCount);
            Game.Frames(2);
            Assert.True(announced);
            Assert.False(audio.Blocked);
        }
    }
}
