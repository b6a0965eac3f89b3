/*
 * Messages for the CloudMine service. They cover authentication and reauthentication, package
 * validation and download, player data validation, update and upload, and server time. They also
 * cover demands to update the client and shutdown.
 */
using Sugar.Common;

namespace Sugar.Services.CloudMine
{
    [MessageEnum]
    public enum CloudMineMessage
    {
        Authenticate,
        DifferentDevice,
        DownloadPackagesComplete,
        FailedLoginResolved,
        FileUploadComplete,
        NewPackagesRequired,
        PackageValidationComplete,
        PlayerDataUpdateComplete,
        PopulateDataFailed,
        Reauthenticate,
        SetCloudObject,
        ShutdownComplete,
        UpdateClientRequired,
        UpdatePlayerData,
        UpdateServerTime,
        UploadPlayerData,
        UploadPlayerDataForBackground,
        UserAuthenticated,
        ValidatePackages,
        ValidatePlayerData,
        ValidatePlayerDataComplete,
        /// <summary>
        /// The last group covers castle downloads and updates to favorites and followers.
        /// </summary>
        DownloadCastleFailed,
        DownloadCastleComplete,
        FavoriteDownloadComplete,
        FavoritesUpdated,
        MasterUUIDAlertIgnored,
        FollowersDownloadComplete,
        FollowersUpdated
    };
}
