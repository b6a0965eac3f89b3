using System.IO;
using System.Linq;
using Sugar.Common;
using Sugar.Services.Engine;
using Sugar.UI;
using Xunit;
using File = System.IO.File;

namespace Sugar.Tests
{
    [Collection("Game")]
    public class StartTests
    {
        [Fact]
        public void FirstStartAsksForTheTermsThenLoadsTheCastleAndTheNextStartSkipsThem()
        {
            Game.Start();
            var services = Application.SystemServices;
            Assert.Equal(EngineState.Normal, services.EngineService.State);
            Assert.Equal("Normal", services.GlobalData.GameState.Current);
            Assert.NotNull(services.SystemManager.WorldsManager.WorldController);
            Assert.True(File.Exists(PathUtility.GetTOSFilePath()));
            // The embedded packages fill the repositories, which are kept under the persistent path.
            var repositories = services.Repositories;
            Assert.NotEmpty(repositories.ArtAssetObjectRepository);
            Assert.NotEmpty(repositories.TaskRepository);
            Assert.NotEmpty(repositories.QuestRepository);
            Assert.NotEmpty(repositories.DialogRepository);
            Assert.NotEmpty(repositories.SpeakerRepository);
            Assert.NotEmpty(repositories.PortraitRepository);
            Assert.NotEmpty(repositories.Balancing.ExpLevels);
            Assert.NotNull(repositories.GetFile("stove"));
            Assert.Equal(new[] { "BalancingData.rep", "Dialog.rep", "Item.rep", "Portraits.rep", "Quest.rep", "Speaker.rep", "Task.rep" },
                Directory.GetFiles(PathUtility.GetRepositoriesDirectory()).Select(Path.GetFileName).OrderBy(f => f, System.StringComparer.Ordinal));

            Game.Start(Game.Folder, acceptTerms: false);
            Assert.Equal(EngineState.Normal, Application.SystemServices.EngineService.State);
        }
    }
}
