/*
 * Manages one player's CloudMine account: it derives login credentials from a device or Game
 * Center token, logs in or creates the account, loads the server profile, checks the client
 * version and then uploads or downloads the player's database file. Login runs LogIn,
 * UserLoggedIn, PopulateData, PopulateDataResponse and then UUIDVerified, which posts
 * UserAuthenticated. An unauthorized login goes through CreateNewUser and back to LogIn, and other
 * failures retry after two seconds. Later work is driven by messages registered in the constructor
 * and removed by ShutDown. User and userData stay null until login and the profile load succeed,
 * so members that read them fail if called earlier.
 */
using UnityEngine;
using CloudMineSDK.Model;
using CloudMineSDK.Model.Responses;
using CloudMineSDK.Services;
using CloudMineSDK.Scripts.Services;
using Sugar.Packages;
using Sugar.Services.Background;
using Sugar.Services.CloudMine.CloudMineObjects;
using Sugar.Services.DeviceCache;
using Sugar.Services.GameCenter;
using Sugar.Services.Player;
using Sugar.Common;
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using File = System.IO.File;
using System.Text;
using ServerVersion = Sugar.Services.CloudMine.CloudMineObjects.Version;

namespace Sugar.Services.CloudMine
{
	public class CloudMineSession
	{
		/// <summary>
		/// Server snippet names: the first runs after a normal save upload, the second after a save
		/// made on going to the background.
		/// </summary>
		private const string SAVE_SNIPPET = "dorrivioUpdateLastUpdate";
		private const string SAVE_FOR_BACKGROUND_SNIPPET = "dorrivioSaveExit";

		private UserCredentials userCredentials;
		private CMUserService userService;
		private CMApplicationService applicationService;

		private string userToken;
		private string username;
		private string password;

		/// <summary>
		/// Set by PopulateDataResponse from the initialize-account result, and null before that.
		/// </summary>
		private CloudMineUserData userData;
		/// <summary>
		/// Set by ShutDown. PopulateDataResponse, UploadResponse and CreateUserResponse return
		/// early once it is true, so late server replies are dropped.
		/// </summary>
		private bool shutdown;

		/// <summary>
		/// Starts at 0.0.0, so it can never fail the version check until PopulateDataResponse
		/// replaces it with the profile's version.
		/// </summary>
		private System.Version latestVersionAvailable = new System.Version(0, 0, 0);
		public CMUser<DorrivioUserProfile> User { get; private set;}
		public string Segment
		{
			get
			{
				// Returns an empty string when the profile or its segment has not been loaded.
				var segment = string.Empty;
				if (userData != null && userData.Segment != null)
				{
					segment =  userData.Segment.Value;
				}
				return segment;
			}
		}
		public CloudMineSession(UserCredentials userCredentials, CMUserService userService, CMApplicationService applicationService)
		{
			this.userCredentials = userCredentials;
			this.userService = userService;
			this.applicationService = applicationService;

			// Listeners are registered before login starts, and the token chosen here fixes the
			// account for this session's lifetime.
			CreateListeners();
			userToken = userCredentials.GetHighestPrivilagedId();
			GenerateCredentials(userToken);
		}

		private void CreateListeners()
		{
			// A quick resume from the background re-asserts this device as master by calling
			// SetMasterUUID again.
			Messages.Listen(MessageType.Background, BackgroundMessage.QuickResume, SetMasterUUID);
			Messages.Listen<SetCloudMineObjectTransport>(MessageType.CloudMine, CloudMineMessage.SetCloudObject, SetCloudObject);

			Messages.Listen(MessageType.CloudMine, CloudMineMessage.UploadPlayerData, UploadPlayerData);
			Messages.Listen(MessageType.CloudMine, CloudMineMessage.UploadPlayerDataForBackground, UploadPlayerDataForBackground);
			Messages.Listen(MessageType.CloudMine, CloudMineMessage.MasterUUIDAlertIgnored, MasterUUIDAlertIgnored);
			Messages.Listen<int>(MessageType.Player, PlayerMessage.LevelUpdated, LevelUpdated);
			// A finished periodic save uploads through the same handler as an explicit
			// UploadPlayerData message.
			Messages.Listen(MessageType.Player, PlayerMessage.PeriodicSaveComplete, UploadPlayerData);
		}

		/// <summary>
		/// Must remove exactly the handlers and message keys added in CreateListeners, or handlers
		/// keep firing after ShutDown.
		/// </summary>
		private void RemoveListeners()
		{
			Messages.Remove(MessageType.Background, BackgroundMessage.QuickResume, SetMasterUUID);
			Messages.Remove<SetCloudMineObjectTransport>(MessageType.CloudMine, CloudMineMessage.SetCloudObject, SetCloudObject);
			Messages.Remove(MessageType.CloudMine, CloudMineMessage.UploadPlayerData, UploadPlayerData);
			Messages.Remove(MessageType.CloudMine, CloudMineMessage.UploadPlayerDataForBackground, UploadPlayerDataForBackground);
			Messages.Remove(MessageType.CloudMine, CloudMineMessage.MasterUUIDAlertIgnored, MasterUUIDAlertIgnored);
			Messages.Remove<int>(MessageType.Player, PlayerMessage.LevelUpdated, LevelUpdated);
			Messages.Remove(MessageType.Player, PlayerMessage.PeriodicSaveComplete, UploadPlayerData);
		}

		public void RunCloudCommands()
		{
			// Needs userData, so this can only run after the profile has loaded. The commands are
			// executed first and then the stored list is replaced with an empty one.
			CloudCommander.Load(userData.Commands.Value);
			CloudCommander.ExecuteAll();
			userData.Commands.SetValue(new List<CloudMineCommand>(), true);
		}

		public void ClearCloudCommands()
		{
			// Overwrites the commands property on the server with an empty JSON array through
			// SetCloudObject.
			SetCloudMineObjectTransport transport = new SetCloudMineObjectTransport("_dorrivio_cloudCommands", "commands", "[]");
			SetCloudObject(transport);
		}

		/// <summary>
		/// Sends the property change to a server snippet as the logged-in user, so User must
		/// already be set. The handler only closes the stream of a successful reply, and failures
		/// are ignored.
		/// </summary>
		private void SetCloudObject(SetCloudMineObjectTransport data)
		{
			var parameters = new Dictionary<string, string>
			{
				{  "userid", User.UserID },
				{ "session", User.Session },
				{ "objectName", data.ObjectName },
				{ "propValue", data.Value },
				{ "property", data.Property },
			};

			Action<CMResponse> completionHandler = (response) => 
			{
				if (response.IsSuccess && response.DataStream != null) { response.DataStream.Close(); }
			};

			applicationService.Run("dorrivioUpdateUserObject", completionHandler, HTTPMethod.POST, parameters, new CMRequestOptions());
		}

		private void GenerateCredentials(string userToken)
		{
			// The same token always yields the same account. Android builds use a different
			// prefix, so one token maps to separate accounts on Android and on other platforms.
			// The username uses the Base64 MD5 of the token and the password the Base64 SHA1.
			if (UnityEngine.Application.platform == UnityEngine.RuntimePlatform.Android)
			{
				username = string.Format("DORRIVIO-ANDROID-{0}", HashGenerator.GetHash(userToken, HashType.MD5));
			}
			else
			{
				username = string.Format("DORRIVIO-{0}", HashGenerator.GetHash(userToken, HashType.MD5));
			}
			password = HashGenerator.GetHash(userToken, HashType.SHA1);
		}

		public void LogIn()
		{
			// Each call rebuilds User from the stored credentials, with an e-mail made from the
			// username and an empty profile.
			var email = username + "@noemail.com";

			User = new CMUser<DorrivioUserProfile>(username, email, password, new DorrivioUserProfile());
			User.SetCredentials(new CMCredentials(username, email, password));
			User.Profile.DorrivioUserData = new DorrivioUserData();

			userService.Login(User, UserLoggedIn);
		}

		private void UserLoggedIn(CMUserResponse<DorrivioUserProfile> response)
		{
			// Success stores the returned user and loads the profile. An Unauthorized reply is
			// taken to mean the account does not exist yet, so one is created. Any other failure
			// retries after two seconds, with no limit on attempts.
			if (response.IsSuccess)
			{
				User = response.CMUser;
				UpdateCache(User.UserID);
				PopulateData();
			}
			else if (response.Status == System.Net.HttpStatusCode.Unauthorized)
			{
				CreateNewUser();
			}
			else
			{
				Application.SystemServices.RunAsCoroutine(WaitTwoSecondsAndLoginAgain);
			}
		}

		private IEnumerator WaitTwoSecondsAndLoginAgain()
		{
			yield return new WaitForSeconds(2f);
			LogIn();
		}

		/// <summary>
		/// Records which cloud user id belongs to the device token and which to the Game Center
		/// token; CopyExistingPlayerData later reads the device entry.
		/// </summary>
		private void UpdateCache(string cloudMineId)
		{
			var cache = Application.SystemServices.DeviceCacheService;
			if (userToken == userCredentials.DeviceId)
			{
				cache.SetString(CacheKey.AM_DORRIVIO_DeviceCloudMineId, cloudMineId);
			}
			else if (userToken == userCredentials.GameCenterId)
			{
				cache.SetString(CacheKey.AM_DORRIVIO_GameCenterCloudMineId, cloudMineId);
			}
			else
			{
				var message = string.Format("CloudMineId ({0}) does not match DeviceId ({1}) nor GameCenterId ({2})", cloudMineId, userCredentials.DeviceId, userCredentials.GameCenterId);
				Application.LogError("Error", "UserLoggedIn", message);
				// A token that matches neither id stops login with an exception after logging both
				// ids.
				throw new Exception("CloudMineId does not match DeviceId nor GameCenterId");
			}
		}

		private void PopulateData()
		{
			// Sends the alias and client version to the initialize-account snippet, which returns
			// the profile that PopulateDataResponse reads.
			var parameters = new Dictionary<string, string>
			{
				{ "userid", User.UserID },
				{ "alias", userCredentials.Alias },
				{ "session", User.Session },
				{ "version", Application.SystemServices.Version.ToString() },
			};

			applicationService.Run("dorrivioInitializeAccount", PopulateDataResponse, HTTPMethod.POST, parameters, new CMRequestOptions());
		}

		private void PopulateDataResponse(CMResponse response)
		{
			if(shutdown) { return; }

			// Any status other than OK, including a failed login session, restarts the whole login
			// after two seconds.
			if (response.Status == System.Net.HttpStatusCode.OK)
			{
				var wrapper = CloudMineDeserializer.Deserialize<Transport.DorrivioInitializeAccount>(response, true);
				// The server time is broadcast before the version check, so listeners get it even
				// if an update is then required.
				Messages.Post(MessageType.CloudMine, CloudMineMessage.UpdateServerTime, wrapper.result.DorrivioUserProfile.ServerTime);
				latestVersionAvailable = new System.Version(wrapper.result.DorrivioUserProfile.Version);
				userData = new CloudMineUserData(wrapper);

				// A playable client updates the stored version and finishes authentication;
				// otherwise only UpdateClientRequired is posted, and UserAuthenticated is never
				// sent.
				if (IsClientVersionPlayable())
				{
					UpdateServerVersion();
					VerifyMasterUUID();
				}
				else
				{
					Messages.Post(MessageType.CloudMine, CloudMineMessage.UpdateClientRequired);
				}
			}
			else
			{
				Application.SystemServices.RunAsCoroutine(WaitTwoSecondsAndLoginAgain);
			}
		}

		/// <summary>
		/// Not playable if the client is older than either the stored profile version or
		/// latestVersionAvailable. For example, a client at 1.2.0 with a profile version of 1.3.0
		/// gets a negative CompareTo and returns false.
		/// </summary>
		private bool IsClientVersionPlayable()
		{
			var playable = true;

			var clientVersion = Application.SystemServices.Version;
			var serverVersion = userData.Version;

			// Both helpers throw, so the comparisons below never run on a null version.
			if (clientVersion == null)
			{
				ClientVersionUnavailable();
			}
			if (serverVersion == null)
			{
				ServerVersionUnavailable();
			}
			if (clientVersion.CompareTo(serverVersion.Value, ComparisonType.Third) < 0)
			{
				playable = false;
			}
			if (clientVersion.CompareTo(latestVersionAvailable, ComparisonType.Third) < 0)
			{
				playable = false;
			}
			return playable;
		}

		private void ClientVersionUnavailable()
		{
			Application.LogError("Error", "ClientVersionUnavailable", string.Empty);
			throw new Exception("Client version unavailable");
		}

		private void ServerVersionUnavailable()
		{
			Application.LogError("Error", "ServerVersionUnavailable", string.Empty);
			throw new Exception("Server version unavailable");
		}

		private void UpdateServerVersion()
		{
			var clientVersion = Application.SystemServices.Version;
			// Only raises the stored version when this client is newer and never lowers it, so an
			// older but still playable client leaves it unchanged.
			var diff = clientVersion.CompareTo(userData.Version.Value, ComparisonType.Third);
			if (diff > 0)
			{
				userData.Version.SetValue(clientVersion, true);
			}
		}

		private void VerifyMasterUUID()
		{
			// Authentication currently goes straight to UUIDVerified without any separate check.
			UUIDVerified();
		}

		private void UUIDVerified()
		{
			SetMasterUUID();
			Messages.Post(MessageType.CloudMine, CloudMineMessage.UserAuthenticated);
		}

		private void SetMasterUUID()
		{
			// Marks this device as the account's master by storing its device id.
			userData.MasterUUID.SetValue(userCredentials.DeviceId, true);
		}

		private void ClearMasterUUID()
		{
			// Guarded because ShutDown can run before the profile has loaded.
			if (userData != null && userData.MasterUUID != null)
			{
				userData.MasterUUID.SetValue(string.Empty, true);
			}
		}

		private void UpdateFailedLogin(bool set)
		{
			// Writes only when the value actually changes, which avoids a redundant server update.
			if (userData.FailedLogin.Value != set)
			{
				userData.FailedLogin.SetValue(set, true);
			}
		}

		/// <summary>
		/// Clears the failed-login flag, then finishes authentication the same way as a normal
		/// login.
		/// </summary>
		private void MasterUUIDAlertIgnored()
		{
			UpdateFailedLogin(false);
			UUIDVerified();
		}

		private void UploadPlayerData()
		{
			SavePlayerData(SAVE_SNIPPET);
		}

		private void UploadPlayerDataForBackground()
		{
			SavePlayerData(SAVE_FOR_BACKGROUND_SNIPPET);
		}

		private void SavePlayerData(string snippetName)
		{
			// Returns without uploading when there is no player service. An empty database is also
			// skipped, and nothing is logged for that case.
			if (Application.SystemServices.PlayerService == null)
			{
				Application.LogError("Error", "SavePlayerData", "Local file is zero length");
				return;
			}
			var databaseBytes = Application.SystemServices.PlayerService.GetDatabaseBytes();
			if (databaseBytes.Length > 0)
			{
				// The upload is sent as the logged-in user and runs the named snippet on the
				// server. The request asks for only the snippet's result in the reply.
				var options = new CMRequestOptions(User);
				options.ContentType = "application/octet-stream";
				options.SnippetResultOnly = true;
				options.Snippet = snippetName;

				var compressedBytes = databaseBytes.Compress();
				// The user id is captured now, so the reply updates the timestamp of the user who
				// uploaded even if User changes before it arrives.
				var userId = User.UserID;
				userService.Upload(userData.SqlFilename.Value, new MemoryStream(compressedBytes), User, (snippetResponse) => { UploadResponse( userId, snippetResponse); }, options);
			}
		}

		private void UploadResponse(string userID, CMResponse snippetResponse)
		{
			if(shutdown) { return; }

			if (snippetResponse.Status == System.Net.HttpStatusCode.OK)
			{
				string input;

				using (StreamReader reader = new StreamReader(snippetResponse.DataStream))
				{
					input = reader.ReadToEnd();
				}
				snippetResponse.DataStream.Close();

				// With no errors, the server's lastUpdate is stored locally; with errors, the raw
				// body is logged instead.
				if(!snippetResponse.HasErrors)
				{
					var contents = input.Deserialize<Transport.ServerTime>();
					if(contents != null && contents.result != null)
					{
						UpdateLastUpdate(userID, contents.result.lastUpdate.ToString());
					}
				}
				else
				{
					Application.LogError("Error", "UploadResponse", input);
				}
			}
			// Posted for every reply that arrives before shutdown, including failed ones, so
			// waiters are not left hanging.
			Messages.Post(MessageType.CloudMine, CloudMineMessage.FileUploadComplete);
		}

		/// <summary>
		/// Keeps the in-memory and on-disk timestamps equal to the server's. A later
		/// IsPlayerDataOutdated then finds the cloud value not newer and skips downloading the data
		/// just uploaded.
		/// </summary>
		private void UpdateLastUpdate(string userID, string lastUpdate)
		{
			userData.LastUpdate.SetValue(lastUpdate, false);
			UpdateTimestampFile(userID, lastUpdate);
		}

		private void UpdateTimestampFile(string userID, string lastUpdate)
		{
			File.WriteAllText(PathUtility.GetTimeStampFilePath(userID), lastUpdate);
		}

		private void CreateNewUser()
		{
			// Reuses the User built by the failed LogIn and gives it fresh, empty profile data
			// before creating it.
			User.Profile.DorrivioUserData = new DorrivioUserData();
			userService.Create(User, CreateUserResponse, new CMRequestOptions());
		}

		private void CreateUserResponse(CMUserResponse response)
		{
			if (!shutdown)
			{
				// A failed creation goes back to a full login after two seconds, which may try to
				// create the account again.
				if (!response.IsSuccess || response.CMUser == null)
				{
					Application.SystemServices.RunAsCoroutine(WaitTwoSecondsAndLoginAgain);
					return;
				}
				// Only a Game Center account inherits the device account's local data; after that,
				// login is retried with the new account.
				if (userToken == userCredentials.GameCenterId)
				{
					CopyExistingPlayerData(response.CMUser.UserID);
				}
				LogIn();
			}
		}

		private void CopyExistingPlayerData(string userId)
		{
			var cache = Application.SystemServices.DeviceCacheService;
			string devicePlayerDataPath;

			// The path stays empty when no device cloud id was cached, and File.Exists then finds
			// nothing to copy.
			if (cache.Exists(CacheKey.AM_DORRIVIO_DeviceCloudMineId))
			{
				devicePlayerDataPath = GetPlayerDataPath(cache.GetString(CacheKey.AM_DORRIVIO_DeviceCloudMineId));
			}
			else
			{
				devicePlayerDataPath = string.Empty;
			}

			// The Promoted cache flag makes this copy happen at most once per device.
			if (File.Exists(devicePlayerDataPath) && !cache.Exists(CacheKey.AM_DORRIVIO_Promoted))
			{
				var userPlayerDataPath = GetPlayerDataPath(userId);
				// File.Copy without an overwrite flag throws if the new user's file already
				// exists.
				File.Copy(devicePlayerDataPath, userPlayerDataPath);
				cache.SetBoolean(CacheKey.AM_DORRIVIO_Promoted, true);
				// Seeds the new user's timestamp file, so LocalTimestamp reads 100 instead of
				// creating the -1 default.
				UpdateTimestampFile(userId, "100");
			}
		}

		private string GetPlayerDataPath(string userId)
		{
			var fileName = string.Format("dorrivio-{0}.dorrivio", userId);
			var path = Path.Combine(PathUtility.GetPlayerDatabaseFolder(), fileName);
			return path;
		}

		public void UpdatePlayerData()
		{
			// Downloads only when the cloud timestamp is newer; otherwise completion is posted at
			// once.
			if (IsPlayerDataOutdated())
			{
				DownloadPlayerData();
			}
			else
			{
				Messages.Post(MessageType.CloudMine, CloudMineMessage.PlayerDataUpdateComplete);
			}
		}

		private void DownloadPlayerData()
		{
			var path = Path.Combine(PathUtility.GetPlayerDatabaseFolder(), userData.SqlFilename.Value);
			var updater = new PlayerDataDownloader(User, userService);
			updater.Download(userData.SqlFilename.Value, path);
		}

		public bool IsPlayerDataOutdated()
		{
			// A missing local timestamp file is created with -1, so any valid cloud timestamp of 0
			// or more counts as outdated.
			var local = new LocalTimestamp(User.UserID);
			var isOutdated = local.IsCloudTimestampNewer(userData.LastUpdate);
			return isOutdated;
		}

		public string GetUserDataFilename()
		{
			var filename = userData.SqlFilename.Value;
			return filename;
		}

		public string GetAlias()
		{
			var alias = userData.Alias.Value;
			return alias;
		}

		public string GetDiagnosticInfo()
		{
			var info = new StringBuilder();

			// The catch covers a null User or userData before login. Lines appended before the
			// failure are kept, followed by the fallback line.
			try
			{
				info.AppendLine(string.Format("UserId: {0}", User.UserID));
				info.AppendLine(string.Format("Alias: {0}", userData.Alias.Value));
				info.AppendLine(string.Format("Display Name: {0}", userData.DisplayName.Value));
				info.AppendLine(string.Format("Profile Version: {0}", userData.Version.Value));
			}
			catch
			{
				info.AppendLine("Unable to read cloud diagnostic data.");
			}

			return info.ToString();;
		}

		public void SetFacebookId(string value)
		{
			userData.FacebookId.SetValue(value, true);
		}

		public void RegisterForPushNotifications(string deviceToken, string apnsToken, CMPushNotificationService pushNotificationService)
		{
			// Registers an iOS device for push notifications as the logged-in user; the reply
			// handler does nothing with the result.
			pushNotificationService.RegisterIOSDevicePushNotifications(User, deviceToken, apnsToken, RegisterForPushNotificationsResponse);
		}

		private void RegisterForPushNotificationsResponse(CMResponse response)
		{
		}

		private void LevelUpdated(int level)
		{
			// Mirrors each level change into the cloud profile, so it needs userData to be loaded.
			userData.Level.SetValue(level, true);
		}

		public void ShutDown()
		{
			// The flag is set first so replies already in flight are dropped, then the master
			// claim is cleared and the listeners are removed.
			shutdown = true;
			ClearMasterUUID();
			RemoveListeners();
		}
	}
}
