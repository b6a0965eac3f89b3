/*
 * Sets up the base downloader to request a visit to a castle found by Facebook id, sent as the
 * "facebook" parameter.
 */
using System.Collections.Generic;

namespace Sugar.Services.Visit.Downloader
{
    public class VisitFacebookDownloader : VisitDownloader
    {
        public VisitFacebookDownloader(string facebookId)
        {
            snippet = "dorrivioVisitFacebookFriendCastle";
            parameters = new Dictionary<string, string>() { { "facebook", facebookId } };
        }
    }
}
