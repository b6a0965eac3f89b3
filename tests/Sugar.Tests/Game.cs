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
            while (!Directory.Exists(Path.Combine(repo, "003_Sugar"))) repo = Path.GetDirectoryName(repo.TrimEnd('/'));
            Folder = folder ?? Path.Combine(Path.GetTempPath(), "sugar-test-" + Guid.NewGuid().ToString("N"));
            Environment.SetEnvironmentVariable("UNITY_DATA_PATH", Path.Combine(repo, "003_Sugar"));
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

        /// <summary>The active component of that type, as the host's press finds it.</summary>
        public static T Press<T>() where T : Component
        {
            return UnityEngine.Object.FindObjectsOfType(typeof(T)).OfType<T>().FirstOrDefault(c => c.gameObject.activeInHierarchy);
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
