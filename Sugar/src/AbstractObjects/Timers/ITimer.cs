using Sugar.Commands;
using Sugar.Common;
using UnityEngine;

namespace Sugar.AbstractObjects.Timers
{
    /// <summary>
    /// Represents a callback to be executed when a timer has expired
    /// </summary> 
    public interface ITimer : IState
    {

        /// <summary>
        /// The name of the vtimer, used to identify the timer in the stream
        /// </summary>
        string Name { get; set; }

        /// <summary>
        /// The interval in seconds in which to execute the timer.
        /// </summary>
        long TimeRemaining { get; set; }

        /// <summary>
        /// Determines if the timer will restart once it is complete
        /// </summary>
        bool AutoReset { get; set; }

        /// <summary>
        /// Returns the state of the timer (NotStarted, Started, Complete)
        /// </summary>
        IState State { get; }

        /// <summary>
        /// Returns the amount of time (* 1,000) that the timer has gone past its expiration time
        /// </summary>
        ulong Overshoot { get; }

        /// <summary>
        /// Returns time remaining in the HH:MM:SS format
        /// </summary>
        string FormattedTimeRemaining  { get; }

        /// <summary>
        /// Starts the timer.
        /// </summary>
        void Start();

        /// <summary>
        /// Stops the timer.
        /// </summary>
        void Stop();

        /// <summary>
        /// Resume the timer.
        /// </summary>
        void Resume(long elapsedTime);

        /// <summary>
        /// Check to see if this timer has finished.
        /// 1) check if this timer is currently executing
        /// 2) calculate expire time
        /// 3) calculate overshoot (current time - expire time)
        /// 4) if overshoot < 0 then create timer execution and fire timer
        /// </summary>
        void CheckForExpiration(ulong currentTime);

    }

}
