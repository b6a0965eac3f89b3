using System;
using Sugar.Commands;

namespace Sugar.AbstractObjects.Timers
{
    /// <summary>
    /// A countdown in whole seconds that is its own state. It counts down only while in Start, from the
    /// engine times it is checked with; reaching zero, or being set to Expired, runs its command once.
    /// </summary>
    public class Timer : State, ITimer
    {
        private readonly long duration;
        private readonly ICommand command;
        // Engine time (seconds) up to which TimeRemaining has been counted; null until the first check.
        private long? countedTo;

        public Timer(long durationSeconds, ICommand command, string timeState)
            : base(timeState, new Command())
        {
            duration = durationSeconds;
            TimeRemaining = durationSeconds;
            this.command = command;
        }

        /// <summary>
        /// The stop time is the engine time the remaining time was taken at; the time since then counts.
        /// </summary>
        public Timer(long durationSeconds, ICommand command, long stopTime, string timeState)
            : this(durationSeconds, command, timeState)
        {
            countedTo = stopTime;
        }

        public string Name { get; set; }
        public long TimeRemaining { get; set; }
        public bool AutoReset { get; set; }
        public IState State { get { return this; } }
        public ulong Overshoot { get; private set; }

        public string FormattedTimeRemaining
        {
            get
            {
                var t = TimeSpan.FromSeconds(Math.Max(0, TimeRemaining));
                return string.Format("{0:00}:{1:00}:{2:00}", (int)t.TotalHours, t.Minutes, t.Seconds);
            }
        }

        /// <summary>
        /// Entering Start counts from the next check; entering Expired runs the command.
        /// </summary>
        public override void Set(string state)
        {
            var previous = current;
            base.Set(state);
            if (previous == state) { return; }
            if (state == TimerStates.Start)
            {
                countedTo = null;
            }
            else if (state == TimerStates.Expired && command != null)
            {
                command.Execute();
            }
        }

        public void Start()
        {
            Set(TimerStates.Start);
        }

        public void Stop()
        {
            Set(TimerStates.Stop);
        }

        public void Resume(long elapsedTime)
        {
            if (current == TimerStates.Start)
            {
                TimeRemaining -= elapsedTime;
            }
        }

        public void CheckForExpiration(ulong currentTime)
        {
            if (current != TimerStates.Start) { return; }
            var now = (long)currentTime;
            if (countedTo.HasValue && now > countedTo.Value)
            {
                TimeRemaining -= now - countedTo.Value;
            }
            countedTo = now;
            if (TimeRemaining > 0) { return; }

            Overshoot = (ulong)(-TimeRemaining);
            if (AutoReset)
            {
                TimeRemaining = Math.Max(1, duration - (long)Overshoot);
                command?.Execute();
            }
            else
            {
                TimeRemaining = 0;
                Set(TimerStates.Expired);
            }
        }
    }
}
