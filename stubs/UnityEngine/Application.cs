// Stand-in for UnityEngine.Application and RuntimePlatform: plain, only what the game calls. The paths come from
// the environment variables UNITY_DATA_PATH, UNITY_PERSISTENT_DATA_PATH and UNITY_TEMPORARY_CACHE_PATH (set by the
// host and the tests; defaults ./Data, ./Persistent, ./Cache under the working directory). The platform is a
// desktop player, so the game's Android and iPhone branches stay off. OpenURL, Quit and CaptureScreenshot log what
// was asked; Quit also sets Engine.QuitRequested.
using System;
using System.IO;

namespace UnityEngine
{
    public static class Application
    {
        public static string dataPath { get { return Dir("UNITY_DATA_PATH", "Data", false); } }
        public static string persistentDataPath { get { return Dir("UNITY_PERSISTENT_DATA_PATH", "Persistent", true); } }
        public static string temporaryCachePath { get { return Dir("UNITY_TEMPORARY_CACHE_PATH", "Cache", true); } }
        public static RuntimePlatform platform { get { return RuntimePlatform.LinuxPlayer; } }
        public static bool isEditor { get { return false; } }
        public static bool isMobilePlatform { get { return false; } }

        static string Dir(string variable, string fallback, bool create)
        {
            string v = Environment.GetEnvironmentVariable(variable);
            string d = Path.GetFullPath(string.IsNullOrEmpty(v) ? fallback : v);
            if (create)
            {
                Directory.CreateDirectory(d);
            }
            return d;
        }

        public static void OpenURL(string url)
        {
            Debug.Log("Application.OpenURL: " + url);
        }

        public static void CaptureScreenshot(string filename)
        {
            Debug.Log("Application.CaptureScreenshot: " + filename);
        }

        public static void Quit()
        {
            Debug.Log("Application.Quit");
            Engine.QuitRequested = true;
        }
    }

    public enum RuntimePlatform
    {
        OSXEditor = 0,
        OSXPlayer = 1,
        WindowsPlayer = 2,
        WindowsEditor = 7,
        IPhonePlayer = 8,
        Android = 11,
        LinuxPlayer = 13
    }
}
