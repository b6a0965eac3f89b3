using System.IO;
using System.Linq;
using Sugar.Common;
using Sugar.Services.Startup;
using Sugar.Services.Engine;
using UnityEngine;
using Xunit;
using File = System.IO.File;

namespace Sugar.Tests
{
    /// <summary>
    /// The player's save (job 3) and the trip to the background and back (job 29), from the real start.
    /// </summary>
    [Collection("Game")]
    public class GameDataTests
    {
        static Global G => Application.SystemServices.GlobalData;

        [Fact]
        public void PeriodicSaveKeepsBanksPrestigeAndLevelForTheNextStart()
        {
            Game.Start();
            G.Bank1.Balance += 77;
            G.Prestige += 5;
            G.Level.AddExperience(3);
            var saved = new[] { G.Bank1.Balance, G.Bank2.Balance, G.Prestige, G.Level.CurrentLevel, G.Level.CurrentExperience };
            Game.Frames(250, 1f);

            Game.Start(Game.Folder, acceptTerms: false);
            Assert.Equal(saved, new[] { G.Bank1.Balance, G.Bank2.Balance, G.Prestige, G.Level.CurrentLevel, G.Level.CurrentExperience });
        }

        [Fact]
        public void PeriodicSaveWaitsWhileBuildingAndComesWhenTheGameIsBackToNormal()
        {
            Game.Start();
            int gold = G.Bank1.Balance;
            G.Bank1.Balance += 77;
            G.GameState.Set("Build");
            Game.Frames(250, 1f);
            Game.Start(Game.Folder, acceptTerms: false);
            Assert.Equal(gold, G.Bank1.Balance);

            G.Bank1.Balance += 77;
            G.GameState.Set("Build");
            Game.Frames(250, 1f);
            G.GameState.Set("Normal");
            Game.Start(Game.Folder, acceptTerms: false);
            Assert.Equal(gold + 77, G.Bank1.Balance);
        }

        // The player comes back an hour later (the stop time set back by the hour the clock cannot pass here).
        static void PauseForAnHour()
        {
            Engine.SendApplicationPause(true);
            Game.Frames(30);
            Assert.Equal(EngineState.Background, Application.SystemServices.EngineService.State);
            G.StopTime -= 3600;
            Engine.SendApplicationPause(false);
        }

        [Fact]
        public void AfterAnHourAwayTheSessionIsValidatedAndTheCofferCatchesUp()
        {
            Game.Start();
            var coffer = Application.SystemServices.SystemManager.CofferManager.Controllers.Single();
            int before = coffer.Balance;
            PauseForAnHour();
            Game.Frames(60);
            Assert.Equal(EngineState.Normal, Application.SystemServices.EngineService.State);
            Assert.Same(coffer, Application.SystemServices.SystemManager.CofferManager.Controllers.Single());
            Assert.Equal(System.Math.Min(coffer.Capacity, before + coffer.Income * 180), coffer.Balance);
        }

        [Fact]
        public void ABriefPauseResumesWithoutValidationOrRestart()
        {
            Game.Start();
            bool restarted = false;
            Messages.Listen(MessageType.Startup, StartupMessage.StartupComplete, () => restarted = true);
            Engine.SendApplicationPause(true);
            Game.Frames(30);
            Engine.SendApplicationPause(false);
            Game.Frames(30);
            Assert.False(restarted);
            Assert.Equal(EngineState.Normal, Application.SystemServices.EngineService.State);
        }

        [Fact]
        public void PauseSavesAndWithANewServerPackageResumeRestartsFromThatSave()
        {
            Game.Start();
            // The operator's manifest of this version names a package the client does not have yet.
            var server = Path.Combine(Game.Folder, "CloudMineServer");
            Directory.CreateDirectory(Path.Combine(server, "objects"));
            Directory.CreateDirectory(Path.Combine(server, "binary"));
            File.WriteAllText(Path.Combine(server, "objects", "DORRIVIO_" + Application.SystemServices.Version.ToString(3) + "_Manifest.json"), "{\"PackageNames\":[\"DORRIVIO_Core_1.0.9_0_METADATA\"]}");
            File.Copy(Path.Combine(UnityEngine.Application.dataPath, "Resources", "Packages", "DORRIVIO_Core_1.0.8_0_METADATA.bytes"), Path.Combine(server, "binary", "DORRIVIO_Core_1.0.9_0_METADATA"));
            G.Bank1.Balance += 13;
            int gold = G.Bank1.Balance;
            bool restarted = false;
            Messages.Listen(MessageType.Startup, StartupMessage.StartupComplete, () => restarted = true);
            PauseForAnHour();
            Game.Frames(120);
            Assert.True(restarted);
            Assert.Equal(EngineState.Normal, Application.SystemServices.EngineService.State);
            Assert.Equal(gold, G.Bank1.Balance);
        }
    }
}
