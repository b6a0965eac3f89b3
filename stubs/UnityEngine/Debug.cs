// Stand-in for UnityEngine.Debug: plain, only what the game calls. Writes each message as one line to the console.
using System;

namespace UnityEngine
{
    public static class Debug
    {
        public static void Log(object message) { Console.Out.WriteLine(message ?? "Null"); }
        public static void LogWarning(object message) { Console.Out.WriteLine("Warning: " + (message ?? "Null")); }
        public static void LogError(object message) { Console.Out.WriteLine("Error: " + (message ?? "Null")); }
        public static void LogException(Exception exception) { Console.Out.WriteLine("Exception: " + exception); }
        public static void LogFormat(string format, params object[] args) { Log(string.Format(format, args)); }
        public static void LogWarningFormat(string format, params object[] args) { LogWarning(string.Format(format, args)); }
        public static void LogErrorFormat(string format, params object[] args) { LogError(string.Format(format, args)); }
    }
}
