using System.Collections.Generic;

namespace Sugar.Services.Visit.Downloader
{
    /// <summary>
    /// Downloads a castle chosen by the server; the client version is sent as three parts.
    /// </summary>
    public class VisitSelreliaDownloader : VisitDownloader
    {
        public VisitSelreliaDownloader()
        {
            snippet = "dorrivioVisitSelreliaCastle";
            parameters = new Dictionary<string, string>() { { "clientVersion", Application.SystemServices.Version.ToString(3) } };
        }
    }
}
