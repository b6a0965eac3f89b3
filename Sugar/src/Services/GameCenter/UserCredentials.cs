/*
 * Builds the current player's identity from the device cache. A cached Game Center id brings its
 * cached alias with it; otherwise the alias is "Anonymous" and GameCenterId stays null. The device
 * id is read from the cache or, when absent, generated. GetHighestPrivilagedId then picks the Game
 * Center id when it is non-empty and falls back to the device id.
 */
using Sugar.Services.DeviceCache;
using Sugar.Services.GameCenter;

namespace Sugar.Services.GameCenter
{
    public class UserCredentials
    {
        /// <summary>
        /// The unique device identifier
        /// </summary>
        public string DeviceId { get; private set; }

           
        /// <summary>
        /// Apple's Player Identifier
        /// </summary>
        public string GameCenterId { get; private set; }

        /// <summary>
        /// Game Center common name
        /// </summary>
        public string Alias { get; private set; }

        public UserCredentials()
        {
            IDeviceCacheService deviceCacheService = Application.SystemServices.DeviceCacheService;
            
            // Only the presence of the id key decides this branch; the alias key is read without
            // its own Exists check.
            if (deviceCacheService.Exists(CacheKey.AM_DORRIVIO_GameCenterId))
            {
                GameCenterId = deviceCacheService.GetString(CacheKey.AM_DORRIVIO_GameCenterId);
                Alias = deviceCacheService.GetString(CacheKey.AM_DORRIVIO_GameCenterAlias);
            }
            else
            {
                Alias = "Anonymous";
            }
            if (deviceCacheService.Exists(CacheKey.AM_DORRIVIO_DeviceId))
            {
                DeviceId = deviceCacheService.GetString(CacheKey.AM_DORRIVIO_DeviceId);
            }
            else
            {
                DeviceId = deviceCacheService.GenerateDeviceId();
            }
        }

        public string GetHighestPrivilagedId()
        {
            string playerId = DeviceId;
            if (!string.IsNullOrEmpty(GameCenterId))
            {
                playerId = GameCenterId;
            }
            return playerId;
        }
    }
}
