using System;
using System.IO;
using Environment = System.Environment;
using File = System.IO.File;
using CloudMineSDK.Model;
using CloudMineSDK.Scripts.Services;
using CloudMineSDK.Services;
using Newtonsoft.Json.Linq;
using Prime31.MessageKit;
using Sugar.Common;
using Sugar.Services.CloudMine;
using Sugar.UI;
using Sugar.UI.Upgrade;
using UnityEngine;
using Xunit;

namespace Sugar.Tests
{
    /// <summary>
    /// The CloudMine session from the real start: save sync (job 5), the forced upgrade (job 34) and server
    /// commands (job 35), with the server's state set in the stand-in server's own account files.
    /// </summary>
    [Collection("Game")]
    public class CloudMineTests
    {
        static Global G => Application.SystemServices.GlobalData;

        // Server-side state as the server keeps it: a property of one of the player's objects in its account file.
        static void SetOnServer(string objectName, string property, string value)
        {
            var file = Path.Combine(Game.Folder, "CloudMineServer", "users", Application.SystemServices.CloudMineService.UserId + ".json");
            var account = JObject.Parse(File.ReadAllText(file));
            account["Objects"][objectName] = new JObject { [property] = value };
            File.WriteAllText(file, account.ToString());
        }

        [Fact]
        public void APeriodicSaveIsUploadedAndAStartWithoutTheLocalCopyDownloadsIt()
        {
            Game.Start();
            var id = Application.SystemServices.CloudMineService.UserId;
            G.Bank1.Balance += 21;
            int uploaded = G.Bank1.Balance;
            Game.Frames(250, 1f);
            var name = Application.SystemServices.CloudMineService.GetUserDataFilename();
            Assert.True(File.Exists(Path.Combine(Game.Folder, "CloudMineServer", "files", id, name)));

            File.Delete(PathUtility.GetCurrentPlayerDatabasePath());
            File.Delete(PathUtility.GetTimeStampFilePath(id));
            Game.Start(Game.Folder, acceptTerms: false);
            Assert.Equal(id, Application.SystemServices.CloudMineService.UserId);
            Assert.Single(Directory.GetFiles(Path.Combine(Game.Folder, "CloudMineServer", "users")));
            Assert.Equal(uploaded, G.Bank1.Balance);
        }

        [Fact]
        public void PlayerDataDownloaderWithoutACloudFileWritesNothingButCompletes()
        {
            var dir = Path.Combine(Path.GetTempPath(), "sugar-cloud-" + Guid.NewGuid().ToString("N"));
            Environment.SetEnvironmentVariable("CLOUDMINE_DATA_PATH", dir);
            MessageKit.clearMessageTable();
            int completed = 0;
            Messages.Listen(MessageType.CloudMine, CloudMineMessage.PlayerDataUpdateComplete, () => completed++);
            var users = new CMUserService(new CMApplication("app", "key"), new LocalRestWrapper());
            var user = new CMUser<DorrivioUserProfile>("DORRIVIO-test", "DORRIVIO-test@noemail.com", "secret", new DorrivioUserProfile());
            users.Create(user, null, null);
            users.Login(user, null);
            var path = Path.Combine(dir, "castle.dorrivio");

            new PlayerDataDownloader(user, users).Download("dorrivio-none.dorrivio", path);

            Assert.False(File.Exists(path));
            Assert.Equal(1, completed);
        }

        [Fact]
        public void AServerThatHoldsANewerClientVersionOpensTheUpgradeCanvasWhoseButtonEndsTheApp()
        {
            Game.Start();
            SetOnServer("_dorrivio_version", "version", "99.0.0");
            Assert.ThrowsAny<Exception>(() => Game.Start(Game.Folder, false, frames: 300));
            var upgrade = Game.Press<UpgradeCanvasScript>();
            Assert.False(Engine.QuitRequested);
            upgrade.GoToAppStoreClick();
            Assert.True(Engine.QuitRequested);
        }

        [Fact]
        public void CommandsOnTheServerRunOnceAtTheNextStartAndShowTheirMessage()
        {
            Game.Start();
            Game.SkipTutorials();
            var before = new[] { G.Bank1.Balance + 100, G.Bank2.Balance + 5, G.Prestige + 10 };
            SetOnServer("_dorrivio_cloudCommands", "commands", new JArray(
                new JObject { ["CommandType"] = "AddCurrency", ["Body"] = "{\"Gold\":100,\"Jewels\":5,\"Message\":\"A gift\"}" },
                new JObject { ["CommandType"] = "addprestige", ["Body"] = "{\"Prestige\":10}" }).ToString());
            Game.Start(Game.Folder, acceptTerms: false);
            Assert.Equal(before, new[] { G.Bank1.Balance, G.Bank2.Balance, G.Prestige });
            Assert.Equal("A gift", Game.Press<CommandCanvasScript>().Message.text);
            Game.Frames(250, 1f);
            Game.Start(Game.Folder, acceptTerms: false);
            Assert.Equal(before, new[] { G.Bank1.Balance, G.Bank2.Balance, G.Prestige });
        }
    }
}
