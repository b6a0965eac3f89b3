/*
 * Computes server-adjusted time as local UTC epoch milliseconds plus the offset from the server
 * captured at construction.
 */
using System;

namespace Sugar.Services.Engine
{
    public class ServerTimeSession
    {
        private ulong Differential;

        public ulong CurrentTimeInMilliseconds
        {
            get
            {
                var result = ServerTimeSession.GetLocalEpochTime() + this.Differential;
                return result;
            }
        }

        public ServerTimeSession(ulong serverTime)
        {
            // A server time of 0 falls back to the local clock, giving an offset of 0.
            if (serverTime <= 0)
                serverTime = ServerTimeSession.GetLocalEpochTime();

            var localTime = ServerTimeSession.GetLocalEpochTime();

            // Unsigned arithmetic wraps when the server is behind. For server 1000 and local 1500
            // the offset is 2^64−500, and a later local 1600 plus it wraps to 1100.
            this.Differential = serverTime - localTime;
        }

        private static ulong GetLocalEpochTime()
        {
            ulong result = (ulong)(DateTime.UtcNow - (new DateTime(1970, 1, 1))).TotalMilliseconds;
            return result;
        }
    }
}
