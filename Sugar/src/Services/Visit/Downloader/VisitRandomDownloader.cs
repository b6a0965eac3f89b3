/*
 * Sets up the base downloader to request a random castle visit, with no request parameters.
 */
using System.Collections.Generic;

namespace Sugar.Services.Visit.Downloader
{
    public class VisitRandomDownloader : VisitDownloader
    {
        public VisitRandomDownloader()
        {
            snippet = "dorrivioVisitRandomCastle";
            parameters = new Dictionary<string, string>();
        }
    }
}
