/*
 * Player lifecycle messages: loading global and user data, periodic saves, and saving for
 * shutdown. Several come in pairs, such as LoadUserData with LoadUserDataComplete or
 * LoadUserDataFailed, and PeriodicSave with PeriodicSaveComplete.
 */
using Sugar.Common;

namespace Sugar.Services.Player
{
    [MessageEnum]
    public enum PlayerMessage
    {
        CloseDatabaseRequested,
        EndSession,
        GlobalDataUpdated,
        LevelUpdated,
        LoadGlobalData,
        LoadGlobalDataComplete,
        LoadUserData,
        LoadUserDataFailed,
        LoadUserDataComplete,
        PlaySessionStartComplete,
        PeriodicSave,
        SaveForShutdown,
        ShutdownComplete,
        SystemManagerUpdated,
        ObserverSessionStartComplete,
        PeriodicSaveComplete
    }
}
