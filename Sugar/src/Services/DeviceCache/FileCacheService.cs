/*
 * Stores each cache value as a text file named after its key, inside a FileCache folder under the
 * app's persistent data path. Typed getters and setters convert through strings, so booleans and
 * ints round-trip through ToString and Parse. Every path lookup creates the folder if it is
 * missing, so any call works on a fresh install.
 */
using UnityEngine;
using Sugar.Common;
using System;
using System.IO;
using File = System.IO.File;

namespace Sugar.Services.DeviceCache
{
    public class FileCacheService : IDeviceCacheService
    {
        private string GetPath( CacheKey key )
        {
            string cachePath = Path.Combine( Application.persistentDataPath, "FileCache" );

            if( !Directory.Exists( cachePath ) )
            {
                Directory.CreateDirectory( cachePath );
            }

            string path = Path.Combine( cachePath, key.ToString() );

            return path;
        }

        public string GetString( CacheKey key )
        {
            string path = GetPath( key );
            // A key that was never set has no file, so ReadAllText throws; check Exists first.
            string value = File.ReadAllText( path );

            return value;
        }

        public bool GetBoolean( CacheKey key )
        {
            string value = GetString( key );

            // bool.Parse ignores case, so the "True" or "False" text written by SetBoolean reads
            // back; any other text throws.
            return bool.Parse( value );
        }

        public int GetInt( CacheKey key )
        {
            string value = GetString( key );

            return int.Parse( value );
        }

        public void SetString( CacheKey key, string value )
        {
            string path = GetPath( key );
            File.WriteAllText( path, value );
        }

        public void SetBoolean( CacheKey key, bool value )
        {
            SetString( key, value.ToString() );
        }

        public void SetInt( CacheKey key, int value )
        {
            SetString( key, value.ToString() );
        }

        public bool Exists( CacheKey key )
        {
            string path = GetPath( key );
            return File.Exists( path );
        }

        public void DeleteKey( CacheKey key )
        {
            string path = GetPath( key );
            // File.Delete does not throw when the file is absent, so deleting an unset key has no
            // effect.
            File.Delete( path );
        }

        public string GenerateDeviceId()
        {
            // Makes a new GUID on each call and overwrites any stored device id.
            string uuid = Guid.NewGuid().ToString();
            SetString( CacheKey.AM_DORRIVIO_DeviceId, uuid );

            return uuid;
        }

        public void DeleteAll()
        {
            // Removes only these listed keys; files for any other keys remain.
            DeleteKey( CacheKey.AM_DORRIVIO_DeviceId );
            DeleteKey( CacheKey.AM_DORRIVIO_GameCenterId );
            DeleteKey( CacheKey.AM_DORRIVIO_GameCenterAlias );
            DeleteKey( CacheKey.AM_DORRIVIO_GameCenterCancellations );
            DeleteKey( CacheKey.AM_DORRIVIO_DeviceCloudMineId );
            DeleteKey( CacheKey.AM_DORRIVIO_GameCenterCloudMineId );
            DeleteKey( CacheKey.AM_DORRIVIO_Promoted );
            DeleteKey( CacheKey.AM_DORRIVIO_MasterUUIDOverride );
        }
    }
}
