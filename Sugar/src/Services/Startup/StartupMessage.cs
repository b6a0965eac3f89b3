/*
 * Startup messages: three phase completions, repository loading, accepting the terms of service,
 * package download, and startup complete.
 */
using Sugar.Common;

namespace Sugar.Services.Startup
{
    [MessageEnum]
    public enum StartupMessage
    {
        AuthenticateGameCenter,
        PhaseOneComplete,
        PhaseTwoComplete,
        PhaseThreeComplete,
        RepositoryLoaderComplete,
        RepositoriesUpdated,
        TosAccepted,
        DownloadPackages,
        StartupComplete
    };
}
