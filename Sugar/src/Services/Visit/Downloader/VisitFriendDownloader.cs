/*
 * Sets up the base downloader to request a visit to a friend's castle, sending the given id as
 * "friend_userId".
 */
using System.Collections.Generic;

namespace Sugar.Services.Visit.Downloader
{
    public class VisitFriendDownloader : VisitDownloader
    {
        public VisitFriendDownloader(string cloudMineId)
        {
            snippet = "dorrivioVisitFriendCastle";
            parameters = new Dictionary<string, string>() { { "friend_userId", cloudMineId } };
        }
    }
}
