using Sugar.Commands;
using System.Collections.Generic;

namespace Sugar.AbstractObjects.Timers
{
    /// <summary>
    /// A timer manager that manages a numbner of timers
    /// </summary>
    public interface ITimerManager
    {

        /// <summary>
        /// Returns a list of timers
        /// </summary>
        List<ITimer> TimerRegistry { get; }

        /// <summary>
        /// Returns true if all the timers are started
        /// </summary>
        bool TimersStarted { get; }

        /// <summary>
        /// Add a new timer 
        /// </summary>
        ITimer CreateTimer(long durationSeconds, string timeState = "NotStarted");

        /// <summary>
        /// Add a new timer that authomatically re-sets after it is executed
        /// </summary>
        ITimer CreateTimer(long durationSeconds, ITimerCommand command, string timeState = "NotStarted");

        /// <summary>
        /// The stoptime overload also takes a stop time in addition to the duration and command.
        /// </summary>
        ITimer CreateTimer(long durationSeconds, ITimerCommand command, long stoptime, string timeState = "NotStarted");

        /// <summary>
        /// Remove a timer from the registry
        /// </summary>
        void Remove(ITimer timer);

        /// <summary>
        /// Starts the timers, once all have been registered
        /// </summary>
        void StartTimers();

        /// <summary>
        /// Removes IsChanged timers out of the timer registry
        /// </summary>
        void StopTimers();

        /// <summary>
        /// Resumes the timers after being stopped, ie: when resuming from the background
        /// </summary>
        void ResumeTimers();

        /// <summary>
        /// Stops the timer service an unregisters all timers
        /// </summary>
        void Shutdown();

    }

}
