/*
 * Runs a repeating tick for registered callbacks, which are grouped by a tick interval. While the
 * engine is in its normal state and the component is enabled, Update starts TimerTick each frame.
 * TimerTick disables the component so no second tick starts, waits Interval seconds, and calls
 * UpdateTimers if the timer manager has started its timers, then enables the component again.
 * UpdateTimers counts ticks in time and invokes each callback whose interval divides that count,
 * passing the engine's current time in seconds.
 */
using UnityEngine;
using System.Collections;
using System;
using Sugar.Common;
using System.Collections.Generic;
using Sugar.Services.Engine;

namespace Sugar.AbstractObjects.Timers
{
    public class TimerServiceScript : MonoBehaviour , ITimerService {
        /// <summary>
        /// Keys are tick counts, not seconds: a callback under key 3 runs on every third tick. A
        /// list can hold the same callback twice, and that callback then runs twice.
        /// </summary>
        private Dictionary<int, List<Action<ulong>>> timersCallbacks = new Dictionary<int, List<Action<ulong>>>();

        #region ITimerService

        private int interval = 1;
        public int Interval
        {
            get { return interval; }
            set { interval = value; }
        }

        private long time;
        public long Time
        {
            get { return time; }
        }

        public bool Enabled
        {
            // Maps to MonoBehaviour.enabled, so setting it to false also stops Unity from calling
            // Update.
            get { return enabled; }
            set { enabled = value; }
        }

        #endregion
        
        void Update()
        {
            if (Application.SystemServices.EngineService.State == EngineState.Normal)
            {
                if (Enabled)
                {
                    StartCoroutine(TimerTick());
                }
            }
        }

        public void Register(Action<ulong> callback)
        {
            Register(callback, 1);
        }

        public void Register(Action<ulong> callback, int interval)
        {
            if (!timersCallbacks.ContainsKey(interval))
            {
                var list = new List<Action<ulong>>();
                list.Add(callback);
                timersCallbacks.Add(interval, list);
            }
            else
            {
                timersCallbacks[interval].Add(callback);
            }
        }

        public void UnRegister(Action<ulong> callback, int interval)
        {
            if (timersCallbacks.ContainsKey(interval) && timersCallbacks[interval].Contains(callback))
            {
                timersCallbacks[interval].Remove(callback);
            }
        }

        public void UnRegister(Action<ulong> callback)
        {
            UnRegister(callback, 1);
        }

        public void UnRegisterAll()
        {
            foreach(List<Action<ulong>> list in timersCallbacks.Values)
            {
                list.Clear();
            }
        }

        public void StartTimer()
        {
            Enabled = true;
        }

        public void StopTimer()
        {
            // A pending TimerTick is stopped first; otherwise its last step would set Enabled back
            // to true.
            StopAllCoroutines();
            Enabled = false;
        }

        public void UpdateTimers()
        {
            time++;
            ulong seconds = Application.SystemServices.EngineService.CurrentTimeInSeconds;

            //Make a copy of the keys because sometimes the command invoked below may change the key value (like a timer going off).
            List<int> intervals = new List<int>(timersCallbacks.Keys);

            foreach (int interval in intervals)
            {
                long remainder = 0;
                // Intervals must be positive: a key of 0 makes Math.DivRem throw
                // DivideByZeroException.
                Math.DivRem(time, interval, out remainder);

                if (remainder == 0)
                {
                    if (timersCallbacks.ContainsKey(interval))
                    {
                        //Make a copy of the list because sometimes the command invoked below may add or remove additional events
                        List<Action<ulong>> actions = new List<Action<ulong>>(timersCallbacks[interval]);
                        foreach (Action<ulong> action in actions)
                        {
                            action(seconds);
                        }
                    }
                }
            }
        }

        IEnumerator TimerTick()
        {
            if (Enabled)
            {
                // Turning the component off here keeps only one tick pending at a time, because
                // coroutines keep running on a disabled MonoBehaviour.
                Enabled = false;
                yield return new WaitForSeconds(Interval);
                // When timers are not started, the wait still passes but the tick count does not
                // advance.
                if (Application.SystemServices != null && Application.SystemServices.SystemManager != null &&
                    Application.SystemServices.SystemManager.TimerManager != null && Application.SystemServices.SystemManager.TimerManager.TimersStarted)
                {
                     UpdateTimers();
                }
                Enabled = true;
            }
        }
    }
}
