/*
 * Inner server-time result holding lastUpdate as a long.
 */
namespace Sugar.Services.CloudMine.Transport
{
    public class ServerTimeResult
    {
        public long lastUpdate { get; set; }
    }
}
