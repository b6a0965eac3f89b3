/*
 * Outer JSON reply whose result holds the followers list.
 */
namespace Sugar.Services.CloudMine.Transport
{
    public class DownloadFollowersResult
    {
        public Followers result {get; set;}
    }
}
