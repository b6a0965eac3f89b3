using System;
using System.Linq;
using Thread = System.Threading.Thread;
using Sugar.AbstractObjects.Timers;
using Sugar.Commands;
using Sugar.UI.DailyRewards;
using Sugar.UI.InsufficientResources;
using Sugar.UI.RemoveTerrainItem;
using Sugar.WorldObjects.Items.Specialty;
using UnityEngine;
using Xunit;

namespace Sugar.Tests
{
    [Collection("Game")]
    public class TimerTests
    {
        // A new player past the opening dialog, tutorial stopped, who pays to remove the rock off the plots.
        static TerrainController RemoveRock()
        {
            Game.Start();
            var s = Application.SystemServices;
            while (s.SystemManager.DialogManager.CurrentDialog != null) s.SystemManager.DialogManager.NextMessage();
            s.SystemManager.TutorialManager.Stop();
            var rock = s.SystemManager.TerrainManager.Controllers.Single(t => t.IsRock && !t.PlotObject);
            int gold = s.GlobalData.Bank1.Balance;
            s.GlobalData.SetSelectedItem(rock);
            Game.Press<RemoveTerrainItemWindowScript>().OnRemoveClicked();
            Assert.Equal(gold - rock.ToolData.Price, s.GlobalData.Bank1.Balance);
            Assert.Equal("Delivery", rock.State.Current);
            Game.Frames(3, 1f);
            return rock;
        }

        [Fact]
        public void FinishingNowShortOfJewelsTakesNothingAndLeavesTheTimerRunningThroughPausesAndARestart()
        {
            var rock = RemoveRock();
            var global = Application.SystemServices.GlobalData;
            global.Bank2.Balance = 0;
            rock.ShowRushUI();
            Game.Press<RushTerrainItemRemovalCanvasScript>().OnFinishNowClicked();
            Assert.Equal(0, global.Bank2.Balance);
            Assert.Equal(new[] { "Delivery", "Start" }, new[] { rock.State.Current, rock.RemovalTimer.State.Current });
            Assert.NotNull(Game.Press<InsufficientResourcesCanvasScript>());

            // Paused and resumed, the device clock running (timers count it) while away: the time left stays its due
            // time less now. Past the last tick, the pause's save keeps the time left at the stop for the next start.
            var s = Application.SystemServices;
            long due = (long)s.EngineService.CurrentTimeInSeconds + rock.RemovalTimer.TimeRemaining;
            Func<long> late = () => due - (long)s.EngineService.CurrentTimeInSeconds - rock.RemovalTimer.TimeRemaining;
            for (int i = 0; i < 3; i++)
            {
                Engine.SendApplicationPause(true);
                Game.Frames(30);
                Thread.Sleep(1000);
                Engine.SendApplicationPause(false);
                Game.Frames(45);
            }
            Assert.InRange(late(), -1, 1);
            Thread.Sleep(2000);
            Engine.SendApplicationPause(true);
            Game.Frames(30);
            Game.Start(Game.Folder, acceptTerms: false);
            s = Application.SystemServices;
            rock = s.SystemManager.TerrainManager.Controllers.Single(t => t.IsRock && !t.PlotObject);
            Assert.InRange(late(), -1, 1);
        }

        [Fact]
        public void TheDailyRewardOpensAtTheFirstStartAndCollectingPaysTheDayAndSetsTheNextDayAfterTheCooldown()
        {
            Game.Start();
            var s = Application.SystemServices;
            var config = s.Repositories.Balancing.DailyConfig;
            var today = UnityEngine.Object.FindObjectsOfType(typeof(DayScript)).OfType<DayScript>().Single(d => d.IsToday);
            var canvas = Game.Press<DailyRewardsCanvasScript>();
            Assert.Equal(config.Days.Count, canvas.DayContainer.transform.childCount);
            int gold = s.GlobalData.Bank1.Balance;

            today.CollectButtonHandler();
            long now = Convert.ToInt64(s.EngineService.CurrentTimeInMilliseconds);
            Assert.Equal(gold + config.Days[0].Amount, s.GlobalData.Bank1.Balance);
            Assert.Equal(1, s.SystemManager.DailyRewardsManager.GetCurrentDay());
            Assert.InRange(s.GlobalData.NextDailyRewardTimestamp - now, config.Cooldown * 60000L - 1000, config.Cooldown * 60000L);
            Game.Frames(30);
            Assert.True(canvas.GetWindow().IsClosed);

            // Kept by the periodic save (every 95 timer ticks): the next start is within the cooldown, nothing opens.
            Game.Frames(200, 1f);
            long next = s.GlobalData.NextDailyRewardTimestamp;
            Game.Start(Game.Folder, acceptTerms: false);
            s = Application.SystemServices;
            Assert.Equal(new[] { 1, next }, new[] { s.SystemManager.DailyRewardsManager.GetCurrentDay(), s.GlobalData.NextDailyRewardTimestamp });
            Assert.True(((DailyRewardsCanvasScript)s.SceneResources.UIManager.DailyRewardsCanvas).GetWindow().IsClosed);
        }

        static TimerCommand Counting(int[] runs)
        {
            var command = new TimerCommand();
            command.AddHandler(_ => runs[0]++);
            return command;
        }

        [Fact]
        public void ARunningTimerCountsEngineSecondsAndRunsItsCommandOnceWhenItExpires()
        {
            var runs = new int[1];
            var timer = new Timer(5, Counting(runs), TimerStates.Start);
            timer.CheckForExpiration(100);
            timer.CheckForExpiration(103);
            Assert.Equal(2, timer.TimeRemaining);
            timer.CheckForExpiration(106);
            timer.CheckForExpiration(110);
            Assert.Equal(1, runs[0]);
            Assert.Equal(TimerStates.Expired, timer.Current);
            Assert.Equal(1UL, timer.Overshoot);
        }

        [Fact]
        public void AStoppedTimerNeitherCountsNorRuns()
        {
            var runs = new int[1];
            var timer = new Timer(5, Counting(runs), TimerStates.Start);
            timer.CheckForExpiration(100);
            timer.Set(TimerStates.Stop);
            timer.CheckForExpiration(200);
            Assert.Equal(0, runs[0]);
            Assert.Equal(5, timer.TimeRemaining);
        }

        [Fact]
        public void RushingToExpiredRunsTheCommandWhichTakesTheTimerOffItsManager()
        {
            var runs = new int[1];
            var manager = new TimerManager();
            var command = Counting(runs);
            command.TimerManager = manager;
            command.Timer = manager.CreateTimer(60, command, TimerStates.Start);
            command.Timer.Set(TimerStates.Expired);
            command.Timer.Set(TimerStates.Expired);
            Assert.Equal(1, runs[0]);
            Assert.Empty(manager.TimerRegistry);
        }

        [Fact]
        public void ATimerResumedFromStorageCountsTheTimeSinceItWasStored()
        {
            var timer = new TimerManager().CreateTimer(60, new TimerCommand(), 1000, TimerStates.Start);
            timer.CheckForExpiration(1030);
            Assert.Equal(30, timer.TimeRemaining);
        }
    }
}
