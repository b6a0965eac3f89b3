using System;
using System.IO;
using System.Linq;
using Prime31.MessageKit;
using Sugar.Common;
using Sugar.Services.Startup;
using Sugar.UI;
using UnityEngine;
using Xunit;
using Environment = System.Environment;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Sugar.Tests
{
    [CollectionDefinition("Game")]
    public class GameCollection { }

    /// <summary>
    /// Starts the game as the host does: the stand-in's paths, the scene root, frames; the terms accepted
    /// as a player would. A start with the same folder is a restart from that save; players given one server
    /// folder share the CloudMine stand-in.
    /// </summary>
    public static class Game
    {
        public static string Folder { get; private set; }

        public static void Start(string folder = null, bool acceptTerms = true, string server = null, int frames = 3000)
        {
            var repo = AppContext.BaseDirectory;
            while (!Directory.Exists(Path.Combine(repo, "Sugar"))) repo = Path.GetDirectoryName(repo.TrimEnd('/'));
            Folder = folder ?? Path.Combine(Path.GetTempPath(), "sugar-test-" + Guid.NewGuid().ToString("N"));
            Environment.SetEnvironmentVariable("UNITY_DATA_PATH", Path.Combine(repo, "Sugar"));
            Environment.SetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH", Path.Combine(Folder, "Persistent"));
            Environment.SetEnvironmentVariable("UNITY_TEMPORARY_CACHE_PATH", Path.Combine(Folder, "Cache"));
            Environment.SetEnvironmentVariable("CLOUDMINE_DATA_PATH", server ?? Path.Combine(Folder, "CloudMineServer"));
            Engine.Reset();
            MessageKit.clearMessageTable();
            Application.SystemServices = null;
            ResetPools();

            bool started = false;
            Messages.Listen(MessageType.Startup, StartupMessage.StartupComplete, () => started = true);
            new GameObject("SystemServices").AddComponent<SystemServicesScript>();
            for (int i = 0; i < frames && !started; i++)
            {
                Frames(1);
                var terms = Press<TermsOfServiceCanvasScript>();
                if (terms != null && acceptTerms) terms.OnAcceptClicked();
            }
            Assert.True(started, "StartupComplete");
        }

        /// <summary>
        /// A new process's static pools: the game's classes keep pooled engine objects in static Pool/UIPool
        /// fields, which Engine.Reset destroyed; those pools are emptied as in a fresh start.
        /// </summary>
        static void ResetPools()
        {
            const System.Reflection.BindingFlags all = System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.Instance
                | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Public;
            foreach (var field in typeof(Application).Assembly.GetTypes().Where(t => !t.ContainsGenericParameters).SelectMany(t => t.GetFields(all))
                .Where(f => f.IsStatic && f.FieldType.IsGenericType && new[] { typeof(Pool<>), typeof(UIPool<>) }.Contains(f.FieldType.GetGenericTypeDefinition())))
            {
                var stack = field.GetValue(null)?.GetType().GetField("stack", all).GetValue(field.GetValue(null));
                stack?.GetType().GetMethod("Clear").Invoke(stack, null);
            }
        }

        public static void Frames(int count, float seconds = 1f / 30)
        {
            for (int i = 0; i < count; i++) Engine.RunFrame(seconds);
        }

        /// <summary>A player's tap on the object, as the host's tap: touches played through the input module.</summary>
        public static void Tap(GameObject target)
        {
            Drag(target, Vector2.zero);
        }

        /// <summary>
        /// A player's drag from the object by a screen delta, as the host's drag; an object off the screen is first
        /// brought to its middle by dragging the ground, as a player pans.
        /// </summary>
        public static void Drag(GameObject target, Vector2 delta)
        {
            var camera = Application.SystemServices.SceneResources.WorldCamera;
            var ground = Application.SystemServices.SystemManager.WorldsManager.WorldController.RenderedObject.UnityGameObject;
            for (int i = 0; i < 10 && Touchscreen.ScreenPoint(target) == null; i++)
            {
                var away = new Vector2(Screen.width, Screen.height) / 2 - (Vector2)camera.WorldToScreenPoint(target.transform.position);
                Play(ground, away.magnitude > 300 ? away.normalized * 300 : away);
            }
            Play(target, delta);
        }

        static void Play(GameObject target, Vector2 delta)
        {
            Assert.True(Touchscreen.Drag(target, delta), "no " + target.name + " on the screen");
            while (Touchscreen.Busy) Frames(1);
            Frames(1);
        }

        /// <summary>
        /// A player's tap on the active, interactable button of that name whose window is open, as the host's click: the
        /// handler its prefab wires to it first, where one is named.
        /// </summary>
        public static void Click(string button, Action wired = null)
        {
            Assert.True(Touchscreen.Click(button, wired == null ? null : _ => wired(), g => Open(g.transform)), "no button " + button);
        }

        /// <summary>The active component of that type whose window is open, as the host's press finds it.</summary>
        public static T Press<T>() where T : Component
        {
            return UnityEngine.Object.FindObjectsOfType(typeof(T)).OfType<T>().FirstOrDefault(c => c.gameObject.activeInHierarchy && Open(c));
        }

        static bool Open(Component c)
        {
            for (var t = c.transform; t != null; t = t.parent)
            {
                var window = t.GetComponents<MonoBehaviour>().Select(b => b as IWindow ?? (b as ICanvas)?.GetWindow()).FirstOrDefault(w => w != null);
                if (window != null) return !window.IsClosed;
            }
            return true;
        }

        /// <summary>
        /// A player past every tutorial: the running step is broken off (TutorialManager.Stop, input unblocked),
        /// its dialog read to the end, and Global marked as the tutorials' last steps mark it, then saved.
        /// </summary>
        public static void SkipTutorials()
        {
            var services = Application.SystemServices;
            services.SystemManager.TutorialManager.Stop();
            var dialogs = services.SystemManager.DialogManager;
            while (dialogs.CurrentDialog != null) dialogs.NextMessage();
            var global = services.GlobalData;
            global.IsTutorialACompleted = global.IsTutorialA2Completed = global.IsTutorialBCompleted = global.IsTutorialCCompleted = true;
            global.RunningTutorial = null;
            global.Save();
            Frames(2);
        }
    }
}
