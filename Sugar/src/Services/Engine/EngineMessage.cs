/*
 * Engine messages for authentication results, internet checks, exceptions, termination and service
 * shutdown.
 */
using Sugar.Common;

namespace Sugar.Services.Engine
{
    [MessageEnum]
    public enum EngineMessage
    {
        GameCenterAuthenticated,
        InternetConnectionVerified,
        CloudMineAUthenticated,
        Terminate,
        VerifyInternetConnection,
        Exception,
        ShutDownServices
    };
}
