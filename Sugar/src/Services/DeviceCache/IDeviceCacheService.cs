/*
 * A typed device cache: it gets and sets strings, booleans and ints per CacheKey. It checks
 * whether a key exists, deletes one key or all keys, and generates a device id string.
 */
using UnityEngine;
using System.Security.Cryptography;
using Sugar.Common;
using Sugar.Services.CloudMine;

using CacheKeys = Sugar.Services.DeviceCache.CacheKey;

namespace Sugar.Services.DeviceCache
{
    public interface IDeviceCacheService
    {
        string GetString(CacheKeys key);
        bool GetBoolean(CacheKeys key);
        int GetInt(CacheKeys key);
        void SetString(CacheKeys key, string value);
        void SetBoolean(CacheKeys key, bool value);
        void SetInt(CacheKeys key, int value);
        bool Exists(CacheKeys key);
        void DeleteKey(CacheKeys key);
        void DeleteAll();
        string GenerateDeviceId();
    }
}
