/*
 * Provides two IGameCenterService implementations. GameCenterService authenticates through Unity's
 * active social platform, and MockGameCenterService gets its answer from a canvas prefab. Both
 * store the requested id and start authentication when an Authenticate message arrives. On success
 * they compare the returned id with the stored one, write alias, id and a zero cancellation count
 * to the device cache, and post UserChanged if the ids differ, which makes EngineService restart.
 * A failure posts AuthenticationCanceled, which EngineService counts toward reminders. Both answer
 * ShutDownServices by clearing the id and posting ShutdownComplete for the engine's restart.
 */
using Sugar.Common;
using Sugar.Service;
using Sugar.Services.Social;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace Sugar.Services.GameCenter
{
    public class GameCenterService : IGameCenterService
    {
        public string Alias { get; private set; }

        private ISocialPlatform socialPlatform;
        private string currentUserId;

        public GameCenterService()
        {
            this.CreateListeners();
            this.Alias = "Not Set";
            this.socialPlatform = UnityEngine.Social.Active;
        }

        private void CreateListeners()
        {
            Messages.Listen<string>(MessageType.GameCenter, GameCenterMessage.Authenticate, this.Authenticate);
            Messages.Listen(MessageType.Engine, Engine.EngineMessage.ShutDownServices, this.ShutDown);
        }

        public void Reauthenticate()
        {
            // Uses the last known id, or an empty one if none was ever stored.
            this.Authenticate(this.currentUserId ?? string.Empty);
        }

        public void Authenticate(string id)
        {
            // Stored before the request so the response can compare against it: Authenticate("A")
            // answered with id "B" posts UserChanged. After ShutDown clears it, any non-empty
            // returned id counts as a new user.
            this.currentUserId = id;
            this.socialPlatform.localUser.Authenticate(this.AuthenticationResponse);
        }

        /* PRIVATE */
        private void AuthenticationResponse(bool success)
        {
            if (success)
            {
                // The alias and id are read from the platform's local user only after a successful
                // response.
                this.Alias = this.socialPlatform.localUser.userName;
                var userId = this.socialPlatform.localUser.id;

                var isNewUser = (userId != this.currentUserId);
                this.currentUserId = userId;

                // Runs before UserChanged is posted, so the cache already holds the new identity
                // when the restart begins.
                this.UpdateDeviceCache();

                if (isNewUser)
                    Messages.Post(MessageType.GameCenter, GameCenterMessage.UserChanged);
            }
            else
            {
                Messages.Post(MessageType.GameCenter, GameCenterMessage.AuthenticationCanceled);
            }
        }

        private void UpdateDeviceCache()
        {
            var cacheService = Application.SystemServices.DeviceCacheService;
            cacheService.SetString(DeviceCache.CacheKey.AM_DORRIVIO_GameCenterAlias, this.Alias);
            cacheService.SetString(DeviceCache.CacheKey.AM_DORRIVIO_GameCenterId, this.currentUserId);
            cacheService.SetInt(DeviceCache.CacheKey.AM_DORRIVIO_GameCenterCancellations, 0); // authenticated -> reset reminders
        }

        private void ShutDown()
        {
            // Cleared before ShutdownComplete so the next authentication after a restart starts
            // without a prior identity.
            this.currentUserId = string.Empty;
            Messages.Post(MessageType.GameCenter, GameCenterMessage.ShutdownComplete);
        }
    }

    public class MockGameCenterService : IGameCenterService
    {
        public string Alias { get; private set; }

        private string currentUserId;

        /// <summary>
        /// Unlike the real service, it keeps no platform reference; each Authenticate call
        /// instantiates a fresh canvas to produce the answer.
        /// </summary>
        public MockGameCenterService()
        {
            this.CreateListeners();
            this.Alias = "Not Set";
        }

        private void CreateListeners()
        {
            Messages.Listen<string>(MessageType.GameCenter, GameCenterMessage.Authenticate, this.Authenticate);
            Messages.Listen(MessageType.Engine, Engine.EngineMessage.ShutDownServices, this.ShutDown);
        }

        public void Reauthenticate()
        {
            this.Authenticate(this.currentUserId ?? string.Empty);
        }

        public void Authenticate(string id)
        {
            this.currentUserId = id;

            // The prefab is loaded from Resources and instantiated on every call. The canvas
            // script then calls AuthenticateResponse, which is public for that reason.
            var prefab = Resources.Load<GameObject>("MockGameCenterCanvas/MockGameCenterCanvas");
            var canvas = GameObject.Instantiate(prefab);
            var script = canvas.GetComponent<MockGameCenterCanvasScript>();
            script.SetResponseHandler(this.AuthenticateResponse);
        }

        public void AuthenticateResponse(bool success, string userId)
        {
            if (success)
            {
                // The mock has no separate display name, so the returned id doubles as the alias.
                this.Alias = userId;

                var isNewUser = (userId != this.currentUserId);
                this.currentUserId = userId;

                this.UpdateDeviceCache();

                if (isNewUser)
                    Messages.Post(MessageType.GameCenter, GameCenterMessage.UserChanged);
            }
            else
            {
                Messages.Post(MessageType.GameCenter, GameCenterMessage.AuthenticationCanceled);
            }
        }

        /* PRIVATE */
        private void UpdateDeviceCache()
        {
            var cacheService = Application.SystemServices.DeviceCacheService;
            cacheService.SetString(DeviceCache.CacheKey.AM_DORRIVIO_GameCenterAlias, this.Alias);
            cacheService.SetString(DeviceCache.CacheKey.AM_DORRIVIO_GameCenterId, this.currentUserId);
            cacheService.SetInt(DeviceCache.CacheKey.AM_DORRIVIO_GameCenterCancellations, 0); // authenticated -> reset reminders
        }

        private void ShutDown()
        {
            this.currentUserId = string.Empty;
            Messages.Post(MessageType.GameCenter, GameCenterMessage.ShutdownComplete);
        }
    }
}
