using UnityEngine;

namespace Sugar.Common
{
    /// <summary>
    /// Stopwatch class used for timing blocks of code for debugging
    /// </summary>
    public static class DebugStopwatch
    {
        /// <summary>
        /// Shared static state, so only one timing runs at a time; a nested Start overwrites the
        /// outer start time.
        /// </summary>
        private static float started;
        private static float stopped;
        private static bool running;

        /// <summary>
        /// Gets the time elapsed
        /// </summary>
        /// <value>The time elapsed.</value>
        public static float ElapsedTime {
            // While running this measures up to now; after Stop it stays frozen. Before any Start
            // both fields are zero, giving 0.
            get { return running ? Time.realtimeSinceStartup - started : stopped - started; }
        }

        /// <summary>
        /// Restart the stop watch
        /// </summary>
        public static void Start()
        {
            // Start leaves stopped untouched; it is ignored until the next Stop because running is
            // set here.
            running = true;
            started = Time.realtimeSinceStartup;
        }

        /// <summary>
        /// Stop the stop watch and print the result to the debugger
        /// </summary>
        /// <param name="message">Message to print with the time</param>
        public static void Stop(string message = "Elapsed Time")
        {
            running = false;
            stopped = Time.realtimeSinceStartup;
            Print(message);
        }

        /// <summary>
        /// Print the stopwatch time to the debugger with a message
        /// </summary>
        /// <param name="message">Message to print with the time</param>
        public static void Print(string message = "Elapsed Time")
        {
            Debug.Log(string.Format("{0}: {1}", message, ElapsedTime));
        }
    }
}
