/*
 * Messages for visiting other castles, by source, with download results and return to play.
 */
using Sugar.Common;

namespace Sugar.Services.Visit
{
    [MessageEnum]
    public enum VisitMessage
    {
        DownloadComplete,
        DownloadFailed,
        VisitFacebook,
        VisitRandom,
        VisitGameCenter,
        VisitSelrelia,
        VisitFriend,
        LoadUserDataFailed,
        ReturnToPlaySession
    }
}
