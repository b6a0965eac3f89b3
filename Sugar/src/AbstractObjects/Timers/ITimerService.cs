using System;
using UnityEngine;

namespace Sugar.AbstractObjects.Timers
{
    /// <summary>
    /// A repeating timer service, injected into classes
    /// </summary>
	public interface ITimerService
	{
        /// <summary>
        /// The length of the timer in milliseconds
        /// </summary>
        int Interval { get; set; }

        /// <summary>
        /// Determines current timer state: started or not
        /// </summary>
        bool Enabled { get; set; }

        /// <summary>
        /// Returns the time with milliseconds down to the second (10 digits)
        /// </summary>
        long Time { get; }

        /// <summary>
        /// Register the callback to the current service, use default interval
        /// </summary>
        void Register(Action<ulong> callback);

        /// <summary>
        /// Remove the callback from the registry
        /// </summary>
        void UnRegister(Action<ulong> callback);

        /// <summary>
        /// Register a callback to the service, ignore default interval and create a new timer instace
        /// </summary>
        void Register(Action<ulong> callback, int interval);

        /// <summary>
        /// Unregister the callback, ignoring default interval
        /// </summary>
        void UnRegister(Action<ulong> callback, int interval);

        /// <summary>
        /// Stop services, remove all callback methods
        /// </summary>
        void UnRegisterAll();

        /// <summary>
        /// Runs the timer service loop: TimeSTamp
        /// </summary>
        void UpdateTimers();

        /// <summary>
        /// Start the timer service
        /// </summary>
        void StartTimer();

        /// <summary>
        /// Stop the timer service
        /// </summary>
        void StopTimer();
	}
}
