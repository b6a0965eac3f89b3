using System.IO;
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

            Game.Start(Game.Folder, acceptTerms: false);
            Assert.Equal(EngineState.Normal, Application.SystemServices.EngineService.State);
        }
    }
}
