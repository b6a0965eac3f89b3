/*
 * Runs the game session over the player's own data. StartMiddle processes the config, sets up
 * tutorial triggers, initializes the IAP store and starts periodic saving, and StartEnd announces
 * that the play session has started. The periodic saver stops when the app begins going to the
 * background and restarts on Resumed, while each PeriodicSave message saves without stopping
 * timers. Save writes the system manager and global data inside one database transaction and is
 * skipped once the session is shutting down.
 */
using Sugar.Audio;
using Sugar.Common;
using Sugar.Services.Background;
using Sugar.Services.CloudMine;
using Sugar.Services.IAPStore;
using Sugar.Services.Visit;
using Sugar.UI.LoadingScreen;
using UnityEngine;

namespace Sugar.Services.Player
{
    public class PlaySession : GameSession
    {
        /// <summary>
        /// Null whenever saving is stopped; a fresh saver is created on the next start.
        /// </summary>
        private PeriodicSaver periodicSaver;

        public PlaySession(string userDataPath) : base(userDataPath)
        {

        }

        protected override void CreateListeners()
        {
            Messages.Listen(MessageType.Background, BackgroundMessage.EnteringBackground, this.StopPeriodicSaver);
            Messages.Listen(MessageType.Background, BackgroundMessage.Resumed, this.StartPeriodicSaver);
            Messages.Listen(MessageType.Player, PlayerMessage.PeriodicSave, this.PeriodicSave);
        }

        protected override void RemoveListeners()
        {
            Messages.Remove(MessageType.Background, BackgroundMessage.EnteringBackground, this.StopPeriodicSaver);
            Messages.Remove(MessageType.Background, BackgroundMessage.Resumed, this.StartPeriodicSaver);
            Messages.Remove(MessageType.Player, PlayerMessage.PeriodicSave, this.PeriodicSave);
        }

        #region Start Session
        protected override void StartMiddle()
        {
            base.StartMiddle();

            this.ProcessConfig();

            this.systemManager.TutorialManager.SetupTriggers();

            Application.SystemServices.IAPStoreService.Initialize();

            this.StartPeriodicSaver();
        }

        protected override void StartEnd()
        {
            base.StartEnd();

            Messages.Post(MessageType.Player, PlayerMessage.PlaySessionStartComplete);
        }

        private void ProcessConfig()
        {
            var systemServices = Application.SystemServices;
            var config = Application.SystemServices.Config;

            if (config.Music)
            {
                systemServices.AudioManager.Initialized();
            }

            // Three cases: 2 registers and clears all scheduled notifications, 0 or 1 subscribes
            // to dialog display, and any other value does nothing.
            if (config.PushNotificationPrompt == 2)
            {
                systemServices.PushNotificationService.RegisterForNotifications();
                systemServices.PushNotificationService.CancelAllNotifications();
            }
            else if (config.PushNotificationPrompt == 0 || config.PushNotificationPrompt == 1)
            {
                var diagMngr = this.systemManager.DialogManager;
                diagMngr.ShownDialog += delegate(string dlg, int idx) {
                    // The prompt value is read when the dialog is shown, not when subscribing. A
                    // session that starts at 1 therefore never opens the canvas, and one that
                    // moves from 0 to 1 stops opening it.
                    if (dlg == "General0002: The Castle d3" && config.PushNotificationPrompt == 0)
                    {
                        systemServices.SceneResources.UIManager.PushNotificationCanvas.GetWindow().Open(true);
                    }
                };
            }
        }
        #endregion

        #region Save
        private void PeriodicSave()
        {
            this.Save(false);
            Messages.Post(MessageType.Player, PlayerMessage.PeriodicSaveComplete);
        }

        private void StartPeriodicSaver()
        {
            // An existing saver is reused, and Start is called in both cases.
            if (this.periodicSaver == null)
            {
                this.periodicSaver = new PeriodicSaver();
            }
            this.periodicSaver.Start();
        }

        private void StopPeriodicSaver()
        {
            if (this.periodicSaver != null)
            {
                this.periodicSaver.Stop();
                // Dropped so the next StartPeriodicSaver, e.g. on Resumed, builds a new saver.
                this.periodicSaver = null;
            }
        }

        public override void Save(bool stopTimers)
        {
            if (!this.shutdown) // transactions may still occur after shutdown starts -- don't allow overwriting new data
            {
                // System manager data, global data and the last saved id are written between
                // BeginTransaction and EndTransaction. The base save runs only after the
                // transaction ends.
                this.databaseConnection.BeginTransaction();

                this.systemManager.SaveData(stopTimers);
                this.globalData.Save();

                this.databaseConnection.SetLastSavedId();
                this.databaseConnection.EndTransaction();

                base.Save(stopTimers);
            }
        }
        #endregion

        #region Shutdown
        public override void ShutDown()
        {
            // The saver is stopped before the base shutdown, so it is not left running once the
            // session ends.
            this.StopPeriodicSaver();
            base.ShutDown();
        }
        #endregion
    }
}
