using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using Environment = System.Environment;
using File = System.IO.File;
using CloudMineSDK.Model;
using CloudMineSDK.Scripts.Services;
using CloudMineSDK.Services;
using Sugar.Common;
using Sugar.Services.CloudMine;
using Sugar.Services.CloudMine.Transport;
using Xunit;

namespace Sugar.Tests
{
    // The SDK services are built over the game's transport as CloudMineService builds them. CloudMineSession's
    // log-in needs Application.SystemServices (UserCredentials, the device cache), which the scene root sets.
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
            Messages.Listen(MessageType.CloudMine, CloudMineMessage.PlayerDataUpdateComplete, Completed);
        }

        public void Dispose()
        {
            Messages.Remove(MessageType.CloudMine, CloudMineMessage.PlayerDataUpdateComplete, Completed);
            if (Directory.Exists(dir)) { Directory.Delete(dir, true); }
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
        public void PlayerDataDownloaderWritesBackTheUploadedBytes()
        {
            var user = LogIn();
            Upload(user, "dorrivio-test.dorrivio");
            var path = Path.Combine(dir, "castle.dorrivio");

            new PlayerDataDownloader(user, users).Download("dorrivio-test.dorrivio", path);

            Assert.Equal(save, File.ReadAllBytes(path));
            Assert.Equal(1, completed);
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
