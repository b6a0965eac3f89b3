// The host example: does Unity's part for the game. It sets the engine stand-in's paths, creates the scene
// root object with the start component, runs frames in real time, and reads input lines from standard input:
//   wait <seconds> | press <ComponentType> <Method> [args...] | tap <object> | drag <object> <dx> <dy>
//   | click <button> [<ComponentType> <Method> [args...]] | pause | resume | quit
// An argument may be quoted to hold spaces; a line starting with # is a comment.
using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading;
using UnityEngine;

static class Program
{
    const float FrameSeconds = 1f / 30f;

    static void Main()
    {
        var repo = AppContext.BaseDirectory;
        while (!Directory.Exists(Path.Combine(repo, "Sugar"))) repo = Path.GetDirectoryName(repo.TrimEnd('/'));
        var save = Path.Combine(Environment.CurrentDirectory, "save");
        SetDefault("UNITY_DATA_PATH", Path.Combine(repo, "Sugar"));
        SetDefault("UNITY_PERSISTENT_DATA_PATH", Path.Combine(save, "Persistent"));
        SetDefault("UNITY_TEMPORARY_CACHE_PATH", Path.Combine(save, "Cache"));
        SetDefault("CLOUDMINE_DATA_PATH", Path.Combine(save, "CloudMineServer"));

        var input = new BlockingCollection<string>();
        new Thread(() => { string line; while ((line = Console.ReadLine()) != null) input.Add(line); input.Add("quit"); }) { IsBackground = true }.Start();

        new GameObject("SystemServices").AddComponent<Sugar.SystemServicesScript>();
        var clock = Stopwatch.StartNew();
        double last = 0, waitUntil = 0, pressSince = 0;
        string[] pressing = null;
        while (!Engine.QuitRequested)
        {
            Thread.Sleep(TimeSpan.FromSeconds(FrameSeconds));
            var now = clock.Elapsed.TotalSeconds;
            Engine.RunFrame((float)(now - last));
            last = now;
            if (pressing != null)
            {
                // A player waits for the button or object to appear: the input is tried each frame, for up to 10 s.
                bool giveUp = now - pressSince > 10;
                bool done = pressing[0] == "press" ? Press(pressing[1], pressing[2], pressing.Skip(3).ToArray(), giveUp)
                    : pressing[0] == "tap" ? Touchscreen.Tap(pressing[1])
                    : pressing[0] == "drag" ? Touchscreen.Drag(pressing[1], new Vector2(float.Parse(pressing[2], CultureInfo.InvariantCulture), float.Parse(pressing[3], CultureInfo.InvariantCulture)))
                    : Touchscreen.Click(pressing[1], pressing.Length > 3 ? g => Press(pressing[2], pressing[3], pressing.Skip(4).ToArray(), true, g) : null, g => Open(g.transform));
                if (!done && giveUp && pressing[0] != "press") Console.WriteLine(pressing[0] + ": no active " + pressing[1] + " to touch");
                if (done || giveUp) pressing = null;
                continue;
            }
            if (Touchscreen.Busy || now < waitUntil || !input.TryTake(out var command)) continue;
            var words = Regex.Matches(command, "\"([^\"]*)\"|(\\S+)").Select(m => m.Groups[1].Success ? m.Groups[1].Value : m.Value).ToArray();
            if (words.Length == 0 || command.TrimStart().StartsWith("#")) continue;
            Console.WriteLine("> " + command);
            switch (words[0])
            {
                case "wait": waitUntil = now + double.Parse(words[1]); break;
                case "tap":
                case "drag":
                case "click":
                case "press": pressing = words; pressSince = now; break;
                case "pause": Engine.SendApplicationPause(true); break;
                case "resume": Engine.SendApplicationPause(false); break;
                case "quit": return;
                default: Console.WriteLine("unknown command: " + words[0]); break;
            }
        }
    }

    static void SetDefault(string name, string value)
    {
        if (string.IsNullOrEmpty(Environment.GetEnvironmentVariable(name))) Environment.SetEnvironmentVariable(name, value);
    }

    /// <summary>
    /// Calls a public handler on an active object of that type whose window is open, as a prefab-wired button would;
    /// for a clicked button, on the nearest one of its own object and parents, and a handler that takes one component
    /// gets that component of the button's object (a toggle's handler, the toggle).
    /// </summary>
    static bool Press(string typeName, string methodName, string[] args, bool giveUp, GameObject button = null)
    {
        var type = typeof(Sugar.SystemServicesScript).Assembly.GetTypes().FirstOrDefault(t => t.Name == typeName);
        Component target = null;
        for (var t = button?.transform; type != null && target == null && t != null; t = t.parent)
        {
            target = t.GetComponents<MonoBehaviour>().FirstOrDefault(type.IsInstanceOfType);
        }
        target ??= type == null ? null : UnityEngine.Object.FindObjectsOfType(type).OfType<Component>().FirstOrDefault(c => c.gameObject.activeInHierarchy && Open(c));
        var method = type?.GetMethods().FirstOrDefault(m => m.Name == methodName && m.GetParameters().Length == args.Length)
            ?? type?.GetMethods().FirstOrDefault(m => m.Name == methodName && button != null && args.Length == 0
                && m.GetParameters().Length == 1 && typeof(Component).IsAssignableFrom(m.GetParameters()[0].ParameterType));
        if (target == null || method == null)
        {
            if (giveUp) Console.WriteLine(string.Format("press: no active {0} with {1}", typeName, methodName));
            return giveUp;
        }
        var values = method.GetParameters().Select((p, i) => i < args.Length ? Convert.ChangeType(args[i], p.ParameterType) : button.GetComponent(p.ParameterType)).ToArray();
        method.Invoke(target, values);
        return true;
    }

    /// <summary>Whether the nearest window at or above the component (a canvas's own window) is open.</summary>
    static bool Open(Component c)
    {
        for (var t = c.transform; t != null; t = t.parent)
        {
            var window = t.GetComponents<MonoBehaviour>().Select(b => b as Sugar.IWindow ?? (b as Sugar.UI.ICanvas)?.GetWindow()).FirstOrDefault(w => w != null);
            if (window != null) return !window.IsClosed;
        }
        return true;
    }
}
