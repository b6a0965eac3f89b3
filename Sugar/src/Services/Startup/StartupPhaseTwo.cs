/*
 * Second startup phase. It verifies the internet connection, then loads repositories,
 * authenticates and downloads packages and player data, overlapping these steps where it can.
 * Repository loading starts without being awaited, while cloud authentication is awaited through a
 * message lock. Package and player-data downloads start only after authentication. The phase then
 * waits for repository loading, then for the downloads. If a NewPackagesRequired message supplied
 * package names, it adds them to the manifest and reloads the repositories before waiting for
 * player data. The loading bar gets 40 in total.
 */
namespace Sugar.Services.Startup
{
    using Common;
    using Services.CloudMine;
    using Services.GameCenter;
    using System.Collections;
    using System.Collections.Generic;
    using UI;
    using UI.LoadingScreen;
    using WorldObjects;


    public class StartupPhaseTwo : StartupPhase
    {
        private LocalManifest localManifest;

        /// <summary>
        /// The download request receives this clone, not the instance the repository loader updates
        /// while downloads run.
        /// </summary>
        private LocalManifest clonedManifest;

        /// <summary>
        /// Stays null unless a NewPackagesRequired message arrives while the listener is
        /// registered.
        /// </summary>
        private List<string> newPackages;

        protected override IEnumerator ExecuteRoutine()
        {
            CreateListeners();

            yield return Application.SystemServices.RunAsCoroutine(VerifyInternetConnection);
            CreateManifests();

            // All four locks are created before the requests they wait on are posted, so the
            // matching completion messages come after each lock exists.
            MessageLock cloudMineLock = new MessageLock(MessageType.CloudMine,
                CloudMineMessage.UserAuthenticated);
            MessageLock repositoryLock = new MessageLock(MessageType.Startup,
                StartupMessage.RepositoryLoaderComplete);
            MessageLock downloadPackagesLock = new MessageLock(MessageType.CloudMine, 
                CloudMineMessage.DownloadPackagesComplete);
            MessageLock playerDataLock = new MessageLock(MessageType.CloudMine, 
                CloudMineMessage.PlayerDataUpdateComplete);

            UserCredentials credentials = new UserCredentials();

            AuthenticateGameCenter(credentials.GetHighestPrivilagedId());
            // Starts the loader as a coroutine without waiting; repositoryLock receives its
            // RepositoryLoaderComplete later.
            LoadRepositories(localManifest);
            IncrementLoadingScreen(5f); 

            AuthenticateWithCloudMine(credentials);
            yield return cloudMineLock.Lock();
            IncrementLoadingScreen(5f);

            // Sent only after authentication has completed.
            DownloadPackages(clonedManifest);
            DownloadPlayerData();

            // The locks are awaited in a fixed order: repositories, then packages, then player
            // data. Each yield only returns once its message has arrived.
            yield return repositoryLock.Lock();
            IncrementLoadingScreen(10f);

            yield return downloadPackagesLock.Lock();
            IncrementLoadingScreen(5f);

            // A fresh RepositoryLoader, whose repository fields all start null, runs over the
            // updated manifest. A new lock waits for its completion, because repositoryLock has
            // already been used.
            if (newPackages != null && newPackages.Count > 0) {
                localManifest.AddPackages(newPackages, false, true);
                MessageLock updatedRepositoryLock = new MessageLock(MessageType.Startup,
                    StartupMessage.RepositoryLoaderComplete);
                LoadRepositories(localManifest);
                yield return updatedRepositoryLock.Lock();
            }
            IncrementLoadingScreen(5f);
            yield return playerDataLock.Lock();
            IncrementLoadingScreen(10f);

            Messages.Post(MessageType.Startup, StartupMessage.PhaseTwoComplete);
            // The listener is removed only after completion is posted; ShutDown also removes it.
            RemoveListeners();
        }

        private void CreateListeners()
        {
            Messages.Listen<List<string>>(MessageType.CloudMine, CloudMineMessage.NewPackagesRequired, NewPackagesRequired);
        }

        private void RemoveListeners()
        {
            Messages.Remove<List<string>>(MessageType.CloudMine, CloudMineMessage.NewPackagesRequired, NewPackagesRequired);
        }

        private IEnumerator VerifyInternetConnection()
        {
            MessageLock connectionLock = new MessageLock(MessageType.Engine, Services.Engine.EngineMessage.InternetConnectionVerified);
            Messages.Post(MessageType.Engine, Services.Engine.EngineMessage.VerifyInternetConnection);
            yield return connectionLock.Lock();
        }

        private void CreateManifests()
        {
            localManifest = LocalManifest.CreateLocalManifest();
            clonedManifest = localManifest.Clone();
        }

        private void AuthenticateGameCenter(string id)
        {
            Messages.Post<string>(MessageType.GameCenter, Services.GameCenter.GameCenterMessage.Authenticate, id);
        }

        private void LoadRepositories(LocalManifest manifest)
        {
            RepositoryLoader repositoryLoader = new RepositoryLoader();
            Application.SystemServices.RunAsCoroutine(() => repositoryLoader.Load(manifest));
        }

        private void AuthenticateWithCloudMine(UserCredentials userCredentials)
        {
            Messages.Post<UserCredentials>(
                MessageType.CloudMine,
                CloudMineMessage.Authenticate,
                userCredentials);
        }

        private void DownloadPackages(LocalManifest manifest)
        {
            Messages.Post<LocalManifest>(MessageType.Startup, StartupMessage.DownloadPackages, manifest);
        }

        private void DownloadPlayerData()
        {
            Messages.Post(MessageType.CloudMine, CloudMineMessage.UpdatePlayerData);
        }

        private void NewPackagesRequired(List<string> packages)
        {
            newPackages = packages;
        }

        /// <summary>
        /// Removes the listener before raising the shutdown flag; ExecuteRoutine itself does not
        /// read the flag.
        /// </summary>
        public override void ShutDown()
        {
            RemoveListeners();
            base.ShutDown();
        }
    }
}
