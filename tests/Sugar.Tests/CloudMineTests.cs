using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using Environment = System.Environment;
using File = System.IO.File;
using CloudMineSDK.Model;
using CloudMineSDK.Scripts.Services;
using CloudMineSDK.Services;
using Prime31.MessageKit;
using Sugar.Common;
using Sugar.Services.CloudMine;
using Sugar.Services.CloudMine.Transport;
using Xunit;

namespace Sugar.Tests
{
    // The session's log-in, upload and restore run in the started game; the downloader and updater tests build the
    // SDK services over the game's transport as CloudMineService builds them.
    [Collection("Game")]
    public class CloudMineTests : IDisposable
    {
        readonly string dir = Path.Combine(Path.GetTempPath(), "sugar-cloud-" + Guid.NewGuid().ToString("N"));
        readonly CMUserService users;
        readonly CMApplicationService app;
        readonly byte[] save = Encoding.UTF8.GetBytes("SQLite format 3\0 castle rows");
        int completed;

        public CloudMineTests()
        {
            Environment.SetEnvironmentVariable("CLOUDMINE_DATA_PATH", Path.Combine(dir, "server"));
            foreach (var v in new[] { "UNITY_DATA_PATH", "UNITY_PERSISTENT_DATA_PATH", "UNITY_TEMPORARY_CACHE_PATH" })
            {
                Environment.SetEnvironmentVariable(v, Path.Combine(dir, v));
            }
            var rest = new LocalRestWrapper();
            var application = new CMApplication("app", "key");
            users = new CMUserService(application, rest);
            app = new CMApplicationService(application, rest);
            MessageKit.clearMessageTable();
            Messages.Listen(MessageType.CloudMine, CloudMineMessage.PlayerDataUpdateComplete, Completed);
        }

        public void Dispose()
        {
            Messages.Remove(MessageType.CloudMine, CloudMineMessage.PlayerDataUpdateComplete, Completed);
        }

        void Completed()
        {
            completed++;
        }

        CMUser<DorrivioUserProfile> LogIn()
        {
            var user = new CMUser<DorrivioUserProfile>("DORRIVIO-test", "DORRIVIO-test@noemail.com", "secret", new DorrivioUserProfile());
            users.Create(user, null, null);
            users.Login(user, null);
            return user;
        }

        CloudMineUserData InitializeAccount(CMUser<DorrivioUserProfile> user)
        {
            CloudMineUserData data = null;
            var parameters = new Dictionary<string, string> { { "userid", user.UserID }, { "alias", "Tester" }, { "session", user.Session }, { "version", "1.2.0" } };
            app.Run("dorrivioInitializeAccount", r => data = new CloudMineUserData(CloudMineDeserializer.Deserialize<DorrivioInitializeAccount>(r, true)), HTTPMethod.POST, parameters, null);
            return data;
        }

        // As CloudMineSession.SavePlayerData sends it: compressed, with the snippet that stamps lastUpdate.
        void Upload(CMUser<DorrivioUserProfile> user, string name)
        {
            var options = new CMRequestOptions(user) { ContentType = "application/octet-stream", Snippet = "dorrivioUpdateLastUpdate", SnippetResultOnly = true };
            users.Upload(name, new MemoryStream(save.Compress()), user, null, options);
        }

        [Fact]
        public void TheSessionCreatesItsUserOnceLogsItInOnRestartAndRestoresItsUploadedSave()
        {
            Game.Start();
            var services = Application.SystemServices;
            var id = services.CloudMineService.UserId;
            var accounts = Path.Combine(Game.Folder, "CloudMineServer", "users");
            Assert.Equal(new[] { Path.Combine(accounts, id + ".json") }, Directory.GetFiles(accounts));

            var bytes = services.PlayerService.GetDatabaseBytes();
            Messages.Post(MessageType.CloudMine, CloudMineMessage.UploadPlayerData);
            var path = PathUtility.GetCurrentPlayerDatabasePath();
            File.Delete(path);
            File.Delete(PathUtility.GetTimeStampFilePath(id));
            Messages.Post(MessageType.CloudMine, CloudMineMessage.UpdatePlayerData);
            Assert.Equal(bytes, File.ReadAllBytes(path));

            Game.Start(Game.Folder);
            Assert.Equal(id, Application.SystemServices.CloudMineService.UserId);
            Assert.Single(Directory.GetFiles(accounts));
        }

        [Fact]
        public void PlayerDataDownloaderWithoutACloudFileWritesNothingButCompletes()
        {
            var path = Path.Combine(dir, "castle.dorrivio");

            new PlayerDataDownloader(LogIn(), users).Download("dorrivio-none.dorrivio", path);

            Assert.False(File.Exists(path));
            Assert.Equal(1, completed);
        }

        [Fact]
        public void PlayerDataUpdaterDownloadsOnlyWhenTheCloudSaveIsNewerThanTheLocalStamp()
        {
            var user = LogIn();
            var filename = InitializeAccount(user).SqlFilename.Value;
            Upload(user, filename);
            var data = InitializeAccount(user);
            var path = Path.Combine(PathUtility.GetPlayerDatabaseFolder(), filename);

            new PlayerDataUpdater(user, users, data).Update();
            Assert.Equal(save, File.ReadAllBytes(path));

            File.Delete(path);
            File.WriteAllText(PathUtility.GetTimeStampFilePath(user.UserID), data.LastUpdate.Value);
            new PlayerDataUpdater(user, users, data).Update();
            Assert.False(File.Exists(path));
            Assert.Equal(2, completed);
        }
    }
}
