using System.Collections.Generic;
using Sugar.Commands;

namespace Sugar.AbstractObjects.Timers
{
    /// <summary>
    /// Holds the game's timers and checks them on every tick of the timer service once started.
    /// Stopped (for a save or the background), each running timer is counted up to the stop, then none
    /// counts; on resume the first check counts the whole time since the stop. The first start after a load
    /// counts, for each running timer, the time since the save it was read from.
    /// </summary>
    public class TimerManager : ITimerManager
    {
        private readonly List<ITimer> timers = new List<ITimer>();
        private bool registered;

        public List<ITimer> TimerRegistry { get { return timers; } }
        public bool TimersStarted { get; private set; }

        public ITimer CreateTimer(long durationSeconds, string timeState = TimerStates.NotStarted)
        {
            return Add(new Timer(durationSeconds, null, timeState));
        }

        public ITimer CreateTimer(long durationSeconds, ITimerCommand command, string timeState = TimerStates.NotStarted)
        {
            return Add(new Timer(durationSeconds, command, timeState));
        }

        public ITimer CreateTimer(long durationSeconds, ITimerCommand command, long stoptime, string timeState = TimerStates.NotStarted)
        {
            return Add(new Timer(durationSeconds, command, stoptime, timeState));
        }

        private ITimer Add(ITimer timer)
        {
            timers.Add(timer);
            return timer;
        }

        public void Remove(ITimer timer)
        {
            timers.Remove(timer);
        }

        public void StartTimers()
        {
            if (!registered)
            {
                long elapsed = Application.SystemServices.GlobalData.ElapsedTimeInSecondsSinceLastShutdown();
                timers.ForEach(t => t.Resume(elapsed));
                Application.SystemServices.TimerService.Register(Tick);
                registered = true;
            }
            TimersStarted = true;
        }

        public void StopTimers()
        {
            Tick(Application.SystemServices.EngineService.CurrentTimeInSeconds);
            TimersStarted = false;
        }

        public void ResumeTimers()
        {
            TimersStarted = true;
        }

        public void Shutdown()
        {
            if (registered)
            {
                Application.SystemServices.TimerService.UnRegister(Tick);
                registered = false;
            }
            TimersStarted = false;
            timers.Clear();
        }

        /// <summary>
        /// Checks a copy of the list, since an expiring timer's command may remove it or add others.
        /// </summary>
        public void Tick(ulong currentTime)
        {
            if (!TimersStarted) { return; }
            foreach (var timer in timers.ToArray())
            {
                timer.CheckForExpiration(currentTime);
            }
        }
    }
}
