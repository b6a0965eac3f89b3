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
    /// as a player would. A start with the same folder is a restart from that save.
    /// </summary>
    public static class Game
    {
        public static string Folder { get; private set; }

        public static void Start(string folder = null, bool acceptTerms = true)
        {
            var repo = AppContext.BaseDirectory;
            while (!Directory.Exists(Path.Combine(repo, "003_Sugar"))) repo = Path.GetDirectoryName(repo.TrimEnd('/'));
            Folder = folder ?? Path.Combine(Path.GetTempPath(), "sugar-test-" + Guid.NewGuid().ToString("N"));
            Environment.SetEnvironmentVariable("UNITY_DATA_PATH", Path.Combine(repo, "003_Sugar"));
            Environment.SetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH", Path.Combine(Folder, "Persistent"));
            Environment.SetEnvironmentVariable("UNITY_TEMPORARY_CACHE_PATH", Path.Combine(Folder, "Cache"));
            Environment.SetEnvironmentVariable("CLOUDMINE_DATA_PATH", Path.Combine(Folder, "CloudMineServer"));
            Engine.Reset();
            MessageKit.clearMessageTable();
            Application.SystemServices = null;

            bool started = false;
            Messages.Listen(MessageType.Startup, StartupMessage.StartupComplete, () => started = true);
            new GameObject("SystemServices").AddComponent<SystemServicesScript>();
            for (int i = 0; i < 3000 && !started; i++)
            {
                Frames(1);
                var terms = Press<TermsOfServiceCanvasScript>();
                if (terms != null && acceptTerms) terms.OnAcceptClicked();
            }
            Assert.True(started, "StartupComplete");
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
    }
}
