using System;
using System.Linq;
using System.Threading;
using Sugar.Common;
using Sugar.UI.RemoveTerrainItem;
using Sugar.WorldObjects.Items;
using Sugar.WorldObjects.Items.Specialty;
using Xunit;
using Application = Sugar.Application;

namespace Sugar.Tests
{
    /// <summary>
    /// The rock in the open land from the game's start: paid removal on a timer, or rushed with jewels.
    /// </summary>
    [Collection("Game")]
    public class TerrainTests
    {
        static ISystemServices S => Application.SystemServices;

        static TerrainController Rock => S.SystemManager.TerrainManager.Controllers.SingleOrDefault(t => !t.PlotObject);

        static void Tap()
        {
            Game.Tap(Rock.RenderedObject.UnityGameObject);
            Game.Frames(1);
        }

        static void StartRemoval()
        {
            Tap();
            Game.Press<RemoveTerrainItemWindowScript>().OnRemoveClicked();
            Game.Frames(2);
        }

        [Fact]
        public void ARockPaidForIsRemovedOnceItsTimerRunsOutAndItIsTapped()
        {
            StoreTests.StartPastTutorial();
            int gold = S.GlobalData.Bank1.Balance, price = Rock.ToolData.Price;
            var started = DateTime.UtcNow;
            StartRemoval();
            Assert.Equal(gold - price, S.GlobalData.Bank1.Balance);
            Assert.Equal("Delivery", Rock.State.Current);

            // The periodic save keeps the running removal across a restart (a real second passes between timer
            // ticks first: timers count the device clock); the seconds the game was closed count too.
            Game.Frames(3, 1f);
            Thread.Sleep(1100);
            Game.Frames(250, 1f);
            var data = S.SystemManager.GameDataManager;
            long left = data.Get<TerrainRuntime>(Rock.Id).TimeRemaining, saved = data.FindAll<GlobalData>().Single().StopTime;
            Thread.Sleep(4000);
            Game.Start(Game.Folder, acceptTerms: false);
            Assert.Equal("Delivery", Rock.State.Current);
            long expected = left - ((long)S.EngineService.CurrentTimeInSeconds - saved);
            Assert.InRange(Rock.RemovalTimer.TimeRemaining, expected - 1, expected + 1);
            // Timers count the device clock's seconds: the test waits them out.
            var end = DateTime.UtcNow.AddSeconds(Rock.ToolData.DeliveryTime + 5);
            while (Rock.State.Current == "Delivery" && DateTime.UtcNow < end)
            {
                Thread.Sleep(200);
                Game.Frames(1, 0.2f);
            }
            Assert.Equal("Accept", Rock.State.Current);
            // Not before its time (the counted whole seconds may run up to two ahead of the real ones).
            Assert.True(DateTime.UtcNow >= started.AddSeconds(Rock.ToolData.DeliveryTime - 2));
            Tap();
            Assert.Null(Rock);
        }

        [Fact]
        public void ARockIsRefusedShortOfItsPriceAndOnceStartedIsRushedForItsJewelsAndRemoved()
        {
            StoreTests.StartPastTutorial();
            // The rock on a plot is cleared with its plot, not offered for removal.
            Game.Tap(S.SystemManager.TerrainManager.Controllers.Single(t => t.PlotObject).RenderedObject.UnityGameObject);
            Game.Frames(1);
            Assert.Null(Game.Press<RemoveTerrainItemWindowScript>());
            S.GlobalData.SetSelectedItem(null);
            var bank = S.GlobalData.Bank1;
            bank.Balance = Rock.ToolData.Price - 1;
            StartRemoval();
            Assert.Equal(Rock.ToolData.Price - 1, bank.Balance);
            Assert.Equal("Normal", Rock.State.Current);

            S.GlobalData.SetSelectedItem(null);
            bank.Balance = Rock.ToolData.Price;
            StartRemoval();
            Assert.Equal(0, bank.Balance);
            Tap();
            int jewels = S.GlobalData.Bank2.Balance, rush = Utility.GetRushCost(Rock.RemovalTimer.TimeRemaining, S.Repositories.Balancing.RushConfig.ItemRushCosts);
            Assert.True(rush > 0);
            Game.Press<RushTerrainItemRemovalCanvasScript>().OnFinishNowClicked();
            Game.Frames(2);
            Assert.Equal(jewels - rush, S.GlobalData.Bank2.Balance);
            Assert.Equal("Accept", Rock.State.Current);
            Game.Press<RemoveTerrainItemAcceptIconScript>().OnClick();
            Game.Frames(2);
            Assert.Null(Rock);
        }
    }
}
