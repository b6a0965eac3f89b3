/*
 * Sets the base downloader's fixed snippet name and passes the friend id as the friend_name
 * parameter.
 */
using System.Collections.Generic;

namespace Sugar.Services.Visit.Downloader
{
    public class VisitGameCenterDownloader : VisitDownloader
    {
        public VisitGameCenterDownloader(string friendId)
        {
            snippet = "dorrivioVisitGameCenterFriendCastle";
            parameters = new Dictionary<string, string>() { { "friend_name", friendId } };
        }
    }
}
