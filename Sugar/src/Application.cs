using System;
using UnityEngine;

namespace Sugar
{
    /// <summary>
    /// The game's one static access point: the running ISystemServices (set by the scene root at start),
    /// the game's log and the application-level calls.
    /// </summary>
    public static class Application
    {
        /// <summary>
        /// Devices with less memory than this load the reduced texture atlases.
        /// </summary>
        private const long MemoryConstrainedBytes = 1024L * 1024L * 1024L;

        public static ISystemServices SystemServices { get; set; }

        /// <summary>
        /// Set by unit tests that run controllers without rendered objects.
        /// </summary>
        public static bool UnitTest { get; set; }

        public static string persistentDataPath
        {
            get { return UnityEngine.Application.persistentDataPath; }
        }

        public static void Log(string message, string user, string tags)
        {
            Debug.Log(string.Format("[{0}] {1} ({2})", tags, message, user));
        }

        public static void DevLog(string message)
        {
            Debug.Log(message);
        }

        public static void LogWarning(string message)
        {
            Debug.LogWarning(message);
        }

        public static void LogError(string category, string method, string message)
        {
            Debug.LogError(string.Format("{0} in {1}: {2}", category, method, message));
        }

        public static void LogError(string category, string method, Exception exception)
        {
            LogError(category, method, exception.ToString());
        }

        public static void LogException(Exception exception)
        {
            Debug.LogException(exception);
        }

        public static bool IsMemoryConstrained()
        {
            return GC.GetGCMemoryInfo().TotalAvailableMemoryBytes < MemoryConstrainedBytes;
        }

        public static void Close()
        {
            UnityEngine.Application.Quit();
        }
    }
}
