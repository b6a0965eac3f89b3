/*
 * Owns at most one GameSession at a time: a PlaySession over the player's data or an
 * ObserverSession for visits. Each Begin method shuts down any previous session, creates the new
 * one and runs its Start as a coroutine with the shared repositories. Message handlers route
 * saves: IAP completion and a debug message save and upload, SaveForShutdown saves with timers
 * stopped and requests a background upload, and ShutDownServices ends the session and posts
 * ShutdownComplete for the engine's restart. The ID and database methods forward to the current
 * session and need one to exist.
 */
using Sugar.Audio;
using Sugar.Common;
using Sugar.Dialogs;
using Sugar.Services.Background;
using Sugar.Services.CloudMine;
using Sugar.Services.IAPStore;
using Sugar.Services.Visit;
using Sugar.UI.LoadingScreen;
using System;
using UnityEngine;

namespace Sugar.Services.Player
{
    public class PlayerService
    {
        /// <summary>
        /// False for an ObserverSession or no session; true only for a PlaySession that has
        /// finished loading.
        /// </summary>
        public bool IsPlaySessionLoaded
        {
            get
            {
                var result = false;
                if (this.gameSession != null)
                {
                    if (this.gameSession is PlaySession)
                        result = this.gameSession.LoadComplete;
                }
                return result;
            }
        }

        private GameSession gameSession;
        private Coroutine startingCoroutine;

        public PlayerService()
        {
            this.CreateListeners();
        }

        private void CreateListeners()
        {
            Messages.Listen(MessageType.Debug, DebugMessage.CopyPlayerData, this.CopyPlayerData);
            Messages.Listen(MessageType.Debug, DebugMessage.SavePlayerDataToCloud, this.SavePlayerDataToCloud);
            Messages.Listen(MessageType.Engine, Engine.EngineMessage.ShutDownServices, this.ShutDown);
            Messages.Listen(MessageType.IAP, IAPStore.IAPMessage.TransactionComplete, this.SavePlayerDataToCloud);

            Messages.Listen<string>(MessageType.Player, PlayerMessage.CloseDatabaseRequested, this.CloseDatabaseRequested);
            Messages.Listen(MessageType.Player, PlayerMessage.EndSession, this.EndSession);
            Messages.Listen(MessageType.Player, PlayerMessage.SaveForShutdown, this.SaveForShutdown);
            Messages.Listen<Exception>(MessageType.Player, PlayerMessage.LoadUserDataFailed, this.LoadUserDataFailed);
        }

        #region Session
        public void BeginPlaySession(string userDataPath)
        {
            // The previous session is shut down without saving, unlike BeginObserverSession, which
            // saves it with timers stopped first.
            if (this.gameSession != null) this.gameSession.ShutDown();
            this.gameSession = new PlaySession(userDataPath);
            this.BeginSession();
        }

        public void BeginObserverSession(string userDataPath)
        {
            if (this.gameSession != null)
            {
                this.gameSession.Save(true);
                this.gameSession.ShutDown();
            }

            this.gameSession = new ObserverSession(userDataPath);

            // Moves the loading bar forward by 10 before the observer session starts.
            Messages.Post(MessageType.LoadingScreen, LoadingScreenMessage.IncrementProgressBar, 10f);
            this.BeginSession();
        }

        private void BeginSession()
        {
            var repositories = Application.SystemServices.Repositories;
            // The coroutine handle is kept so LoadUserDataFailed can stop a failing observer
            // start.
            this.startingCoroutine = Application.SystemServices.RunAsCoroutine(()=> { return this.gameSession.Start(repositories); });
        }

        private void CloseDatabaseRequested(string databasePath)
        {
            this.gameSession.CloseDatabase(databasePath);
        }
        #endregion

        #region ID
        public int GenerateId()
        {
            return this.gameSession.GenerateId();
        }

        public void SetLastSavedId()
        {
            this.gameSession.SetLastSavedId();
        }

        public int GetLastSavedId()
        {
            return this.gameSession.GetLastSavedId();
        }
        #endregion

        #region Database
        public SQLiteConnection GetSQLiteConnection()
        {
            return this.gameSession.GetSQLiteConnection();
        }

        public byte[] GetDatabaseBytes()
        {
            return this.gameSession.GetDatabaseBytes();
        }
        #endregion

        #region Persistence
        private void SavePlayerDataToCloud()
        {
            // Saves without stopping timers, then asks CloudMine to upload what was just written.
            this.gameSession.Save(false);
            Messages.Post(MessageType.CloudMine, CloudMineMessage.UploadPlayerData);
        }

        private void CopyPlayerData()
        {
            this.gameSession.Save(false);
        }

        private void SaveForShutdown()
        {
            // Timers are stopped in this save. BackgroundSession waits on the resulting upload
            // before reporting the background transition complete.
            this.gameSession.Save(true);
            Messages.Post(MessageType.CloudMine, CloudMineMessage.UploadPlayerDataForBackground);
        }
        #endregion

        #region Shutdown
        private void EndSession()
        {
            if (this.gameSession != null)
            {
                this.gameSession.ShutDown();
                this.gameSession = null;
            }
        }

        private void LoadUserDataFailed(Exception exception)
        {
            Application.LogError("Failure", "LoadUserDataFailed", exception);

            // A failure loading the player's own data is rethrown. A failed visit stops the start
            // coroutine, shuts down the observer session and tells the visit service.
            if (this.gameSession is PlaySession)
            {
                throw exception;
            }
            else
            {
                if (this.startingCoroutine != null)
                    Application.SystemServices.StopRunAsCoroutine(this.startingCoroutine);

                if (this.gameSession != null)
                {
                    this.gameSession.ShutDown();
                    Messages.Post(MessageType.Visit, VisitMessage.LoadUserDataFailed);
                }
            }
        }

        private void ShutDown()
        {
            // The session ends before ShutdownComplete is posted, so the engine's restart cannot
            // proceed while it is still open.
            this.EndSession();
            Messages.Post(MessageType.Player, PlayerMessage.ShutdownComplete);
        }
        #endregion
    }
}
