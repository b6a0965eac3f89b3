using System;
using System.IO;
using Newtonsoft.Json.Linq;
using Sugar.Services.CloudMine;
using Sugar.Services.DeviceCache;
using Sugar.UI;
using Sugar.UI.HudCamera;
using Sugar.UI.MyKingdom;
using Xunit;

namespace Sugar.Tests
{
    /// <summary>
    /// Sharing a snapshot from camera mode, the social pages, and the Game Center sign-in of a device with no
    /// account.
    /// </summary>
    [Collection("Game")]
    public class SocialTests
    {
        static ISystemServices Services { get { return Application.SystemServices; } }
        static UIManager UI { get { return Services.SceneResources.UIManager; } }

        /// <summary>What the engine stand-in logged while the action ran.</summary>
        static string Logged(Action action)
        {
            var log = new StringWriter();
            var console = Console.Out;
            Console.SetOut(log);
            try { action(); }
            finally { Console.SetOut(console); }
            return log.ToString();
        }

        [Fact]
        public void TheCameraButtonAsksTheEngineForAScreenshotThenOpensTheSharePanelWhichClosesAfterSharing()
        {
            Game.Start();
            Game.Press<SlideoutPanelCanvasScript>().OnCameraPressed();
            Game.Frames(10);
            Assert.Equal("Camera", Services.GlobalData.GameState.Current);
            var log = Logged(() =>
            {
                Game.Press<HudCameraCanvasScript>().OnCameraClicked();
                Game.Frames(30);
            });
            Assert.Contains("Application.CaptureScreenshot: screenshot.png", log);
            Assert.False(UI.HudCameraCanvas.GetWindow().IsClosed);
            Assert.False(UI.ShareSnapshotCanvas.GetWindow().IsClosed);
            Game.Press<ShareSnapshotCanvasScript>().OnTwitterClicked();
            Game.Frames(30);
            Assert.True(UI.ShareSnapshotCanvas.GetWindow().IsClosed);

            Game.Press<HudCameraCanvasScript>().OnCancelClicked();
            Game.Frames(10);
            Assert.Equal("Normal", Services.GlobalData.GameState.Current);
            Game.Press<HudMainCanvasScript>().OnMyKingdomPressed();
            Game.Frames(30);
            var window = Game.Press<MyKingdomWindowScript>();
            Assert.Contains("Application.OpenURL: http://www.game-site.example/vtt/", Logged(window.TwitterButtonHandler));
            window.InviteFriendsButtonHandler();
            Game.Frames(30);
            Game.Press<InviteFriendsCanvasScript>().OnEmailClicked();
            Game.Frames(30);
            Assert.True(UI.InviteFriendsCanvas.GetWindow().IsClosed);
        }

        [Fact]
        public void WithNoGameCenterAccountTheDeviceSignsInAndTheReminderShowsOnTheFirstThreeStartsOnly()
        {
            Game.Start();
            var cache = Services.DeviceCacheService;
            Assert.False(cache.Exists(CacheKey.AM_DORRIVIO_GameCenterId));
            var device = cache.GetString(CacheKey.AM_DORRIVIO_DeviceId);
            var account = JObject.Parse(File.ReadAllText(Path.Combine(Game.Folder, "CloudMineServer", "users", Services.CloudMineService.UserId + ".json")));
            Assert.Equal("DORRIVIO-" + HashGenerator.GetHash(device, HashType.MD5), (string)account["Username"]);
            Assert.Equal(1, cache.GetInt(CacheKey.AM_DORRIVIO_GameCenterCancellations));
            Assert.False(UI.GameCenterCanvas.GetWindow().IsClosed);
            Game.Press<GameCenterCanvasScript>().OnContinueClick();
            Game.Frames(30);
            Assert.True(UI.GameCenterCanvas.GetWindow().IsClosed);

            for (int start = 2; start <= 4; start++)
            {
                Game.Start(Game.Folder, false);
                Assert.Equal(start, Services.DeviceCacheService.GetInt(CacheKey.AM_DORRIVIO_GameCenterCancellations));
                Assert.Equal(start > 3, UI.GameCenterCanvas.GetWindow().IsClosed);
                if (start == 3)
                {
                    // Log in: the Game Center app is opened by its URL and the game asks the engine to quit.
                    Assert.Contains("Application.OpenURL: gamecenter:", Logged(Game.Press<GameCenterCanvasScript>().OnLogInClick));
                    Assert.True(UnityEngine.Engine.QuitRequested);
                }
            }
            Assert.Equal(device, Services.DeviceCacheService.GetString(CacheKey.AM_DORRIVIO_DeviceId));
        }
    }
}
