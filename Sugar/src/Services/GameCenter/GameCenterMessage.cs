/*
 * Game Center messages: authentication request and outcomes, no response, user change, shutdown
 * complete.
 */
using Sugar.Common;

namespace Sugar.Services.GameCenter
{
    [MessageEnum]
    public enum GameCenterMessage
    {
        AuthenticationCanceled,
        AuthenticationSucceeded,
        Authenticate,
        ShutdownComplete,
        GameCenterNoResponse,
        UserChanged
    }
}
