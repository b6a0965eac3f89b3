/*
 * Names the entries kept in the device cache, each read and written by key through
 * IDeviceCacheService. The CacheKeys alias here points back to this enum.
 */
using UnityEngine;
using System.Security.Cryptography;
using Sugar.Common;
using Sugar.Services.CloudMine;
using Sugar.Services.Social;

using CacheKeys = Sugar.Services.DeviceCache.CacheKey;

namespace Sugar.Services.DeviceCache
{
    public enum CacheKey
    {
        AM_DORRIVIO_DeviceId,
        AM_DORRIVIO_GameCenterId,
        AM_DORRIVIO_GameCenterAlias,
        AM_DORRIVIO_GameCenterCancellations,
        AM_DORRIVIO_DeviceCloudMineId,
        AM_DORRIVIO_GameCenterCloudMineId,
        AM_DORRIVIO_Promoted,
        AM_DORRIVIO_MasterUUIDOverride
    }
}
