using Sugar.AbstractObjects.Timers;
using Sugar.Commands;
using Xunit;

namespace Sugar.Tests
{
    public class TimerTests
    {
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
