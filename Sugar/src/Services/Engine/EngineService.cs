/*
 * Drives the application lifecycle from messages, using State to tell startup, normal play and
 * background apart. Application start runs a StartupService, and StartupComplete switches to
 * Normal. Going to the background from Normal creates a BackgroundSession and runs it as a
 * coroutine. Returning calls its Resume, and the validation result either restarts the engine or
 * just discards the session; Resumed sets Normal again. A restart posts ShutDownServices, waits
 * for the GameCenter, CloudMine and Player ShutdownComplete messages, then runs startup again. The
 * service also owns the ServerTimeSession behind every CurrentTime read, and it opens alert
 * windows for CloudMine and GameCenter events.
 */
using RuntimePlatform = UnityEngine.RuntimePlatform;
using Sugar.Common;
using Sugar.Services.Background;
using Sugar.Services.CloudMine;
using Sugar.Services.GameCenter;
using Sugar.Services.Player;
using Sugar.Services.Startup;
using Sugar.Services.Visit;
using System;
using System.Collections;
using UnityEngine;

namespace Sugar.Services.Engine
{
    public class EngineService
    {
        private StartupService startupService;
        private BackgroundSession backgroundSession;
        private ServerTimeSession serverTimeSession;
        private DateTime startupStartTime;

        /// <summary>
        /// Set to Normal on StartupComplete and Resumed, to Background when a background session
        /// starts, and to Starting during a restart.
        /// </summary>
        public EngineState State { get; private set; }
        /// <summary>
        /// Valid only after an UpdateServerTime message has created serverTimeSession.
        /// </summary>
        public ulong CurrentTimeInMilliseconds { get { return serverTimeSession.CurrentTimeInMilliseconds; } }
        /// <summary>
        /// Integer division truncates, so 1999 ms reads as 1 second.
        /// </summary>
        public ulong CurrentTimeInSeconds { get { return this.CurrentTimeInMilliseconds / 1000; } }

        public EngineService()
        {
            this.CreateListeners();
        }

        private void CreateListeners()
        {
            Messages.Listen(MessageType.Application, ApplicationMessage.Start, this.ApplicationStart);
            Messages.Listen(MessageType.Application, ApplicationMessage.EnterBackground, this.EnterBackground);
            Messages.Listen(MessageType.Application, ApplicationMessage.ReturnFromBackground, this.ReturnFromBackground);

            Messages.Listen<bool>(MessageType.Background, BackgroundMessage.PlaySessionValidationComplete, this.PlaySessionValidationComplete);
            Messages.Listen(MessageType.Background, BackgroundMessage.Resumed, this.Resumed);

            Messages.Listen(MessageType.CloudMine, CloudMineMessage.DifferentDevice, this.DifferentDevice);
            Messages.Listen(MessageType.CloudMine, CloudMineMessage.FailedLoginResolved, this.FailedLoginResolved);
            Messages.Listen(MessageType.CloudMine, CloudMineMessage.UpdateClientRequired, this.UpdateClientRequired);
            Messages.Listen<ulong>(MessageType.CloudMine, CloudMineMessage.UpdateServerTime, this.SetServerTime);

            Messages.Listen(MessageType.GameCenter, GameCenterMessage.AuthenticationCanceled, this.GameCenterAuthenticationCanceled);
            Messages.Listen(MessageType.GameCenter, GameCenterMessage.UserChanged, this.GameCenterUserChanged);

            Messages.Listen<Exception>(MessageType.Engine, EngineMessage.Exception, this.HandleException);
            Messages.Listen(MessageType.Engine, EngineMessage.Terminate, this.Terminate);
            // Terminate is registered both without a payload and with a string payload naming its
            // origin.
            Messages.Listen<string>(MessageType.Engine, EngineMessage.Terminate, this.Terminate);

            Messages.Listen(MessageType.Engine, EngineMessage.VerifyInternetConnection, this.VerifyInternetConnection);

            Messages.Listen(MessageType.Startup, StartupMessage.StartupComplete, this.StartupComplete);
        }

        private void ApplicationStart()
        {
            this.RunStartupService();
        }

        /// <summary>
        /// A termination without an origin is recorded as "NotSet".
        /// </summary>
        private void Terminate() { this.Terminate("NotSet"); }
        private void Terminate(string origin)
        {
            // The crash report, with a stack trace taken at this call, is only recorded when
            // SystemServices and its CloudMineService exist; the app closes either way.
            if (Application.SystemServices != null && Application.SystemServices.CloudMineService != null)
            {
                Application.SystemServices.CrashReporterService.RecordException("Manual termination", origin, new System.Diagnostics.StackTrace().ToString());
            }
            Application.Close();
            UnityEngine.Application.Quit();
        }

        private void HandleException(Exception exception)
        {
            Application.LogException(exception);
            // Any exception posted through EngineMessage.Exception is logged and then ends the
            // app.
            this.Terminate();
        }

        private void RunStartupService()
        {
            // Reset on every run, including restarts, so the logged duration covers only the
            // latest startup.
            this.startupStartTime = DateTime.Now;
            this.startupService = new StartupService();
            this.startupService.Run();
        }

        private void DifferentDevice()
        {
            Application.SystemServices.SceneResources.UIManager.MasterUUIDFirstAlertCanvas.GetWindow().Open(true);
        }

        private void FailedLoginResolved()
        {
            Application.SystemServices.SceneResources.UIManager.EverythingOkCanvas.GetWindow().Open(true);
        }

        private void UpdateClientRequired()
        {
            Application.SystemServices.SceneResources.UIManager.UpgradeCanvas.GetWindow().Open(true);
        }

        private void VerifyInternetConnection()
        {
            Application.SystemServices.RunAsCoroutine(this.WaitForInternetReachable);
        }

        private IEnumerator WaitForInternetReachable()
        {
            // Only iPhone builds wait for reachability; other platforms report the connection
            // verified at once.
            if (UnityEngine.Application.platform == RuntimePlatform.IPhonePlayer)
            {
                var restWrapper = Application.SystemServices.RestWrapper as Service.IReachablity;
                // Polled once per frame until the REST wrapper reports the network reachable.
                while (!restWrapper.IsReachable)
                    yield return null;
            }
            Messages.Post(MessageType.Engine, EngineMessage.InternetConnectionVerified);
        }

        private void SetServerTime(ulong serverTime)
        {
            // Each server time update replaces the session, recomputing the server-to-local
            // offset.
            this.serverTimeSession = new ServerTimeSession(serverTime);
        }

        private void StartupComplete()
        {
            this.startupService = null;
            this.State = EngineState.Normal;
            this.LogStartupDuration();
        }

        private void LogStartupDuration()
        {
            try
            {
                var duration = DateTime.Now - this.startupStartTime;
                // TotalSeconds is formatted with two decimals, e.g. 3.4567 s logs as 3.46.
                Application.DevLog(string.Format("Startup duration: {0}s", duration.TotalSeconds.ToString("n2")));
            }
            catch (Exception) { /* do nothing -- helpful, but not critical, so no need to disturb the user */ }
        }

        private void EnterBackground()
        {
            // Backgrounding only starts a session from Normal. In any other state, an iPhone build
            // that is not visiting terminates instead, for example when it is sent to the
            // background during startup.
            if (this.State == EngineState.Normal)
            {
                // Pending store transactions are completed before backgrounding and again in
                // Resumed.
                Sugar.Services.IAPStore.IAPHelper.CompletePendingTransactions();

                this.State = EngineState.Background;
                this.backgroundSession = new BackgroundSession();
                Application.SystemServices.RunAsCoroutine(this.backgroundSession.Run);
            }
            else if (UnityEngine.Application.platform == RuntimePlatform.IPhonePlayer &&
                     !Application.SystemServices.VisitService.Visiting)
            {
                this.Terminate();
            }
        }

        private void ReturnFromBackground()
        {
            // Null when the app went to the background outside Normal, so there is nothing to
            // resume.
            if (this.backgroundSession != null)
            {
                this.backgroundSession.Resume();
            }
        }

        private void Resumed()
        {
            this.State = EngineState.Normal;
            Sugar.Services.IAPStore.IAPHelper.CompletePendingTransactions();
        }

        private void PlaySessionValidationComplete(bool restartRequired)
        {
            // StopAllCoroutines also stops any coroutine still running, before the restart
            // coroutine is started.
            if (restartRequired)
            {
                Application.SystemServices.StopAllCoroutines();
                Application.SystemServices.RunAsCoroutine(this.RestartRoutine);
            }

            // Expects a background session to exist, since validation is only started from
            // BackgroundSession.Resume; the session is shut down whether or not a restart follows.
            this.backgroundSession.ShutDown();
            this.backgroundSession = null;
        }

        private void GameCenterAuthenticationCanceled()
        {
            var cacheService = Application.SystemServices.DeviceCacheService;

            // The count persists in the device cache, and GameCenterService resets it to 0 on a
            // successful login. For example, the first three cancellations raise it to 1, 2 and 3
            // and show the reminder; the fourth makes it 4 and shows nothing.
            int cancelationCount = 0;
            if (cacheService.Exists(DeviceCache.CacheKey.AM_DORRIVIO_GameCenterCancellations))
                cancelationCount = cacheService.GetInt(DeviceCache.CacheKey.AM_DORRIVIO_GameCenterCancellations);

            cancelationCount++;
            cacheService.SetInt(DeviceCache.CacheKey.AM_DORRIVIO_GameCenterCancellations, cancelationCount);

            if (cancelationCount <= 3)
            { // display reminder
                Application.SystemServices.SceneResources.UIManager.GameCenterCanvas.GetWindow().Open(true);
            }
        }

        private void GameCenterUserChanged()
        {
            Application.SystemServices.StopAllCoroutines();
            Application.SystemServices.RunAsCoroutine(this.RestartRoutine);
        }

        /// <summary>
        /// State becomes Starting, so a trip to the background during the restart does not start a
        /// BackgroundSession.
        /// </summary>
        private IEnumerator RestartRoutine()
        {
            this.State = EngineState.Starting;

            // The locks are created before ShutDownServices is posted because GameCenterService
            // and PlayerService post ShutdownComplete directly from their handlers for it.
            var gameCenterLock = new MessageLock(MessageType.GameCenter, GameCenter.GameCenterMessage.ShutdownComplete);
            var cloudMineLock = new MessageLock(MessageType.CloudMine, CloudMineMessage.ShutdownComplete);
            var playerLock = new MessageLock(MessageType.Player, PlayerMessage.ShutdownComplete);

            Messages.Post(MessageType.Engine, EngineMessage.ShutDownServices);

            // Waited one after another; startup only runs again once all three services have
            // reported.
            yield return gameCenterLock.Lock();
            yield return cloudMineLock.Lock();
            yield return playerLock.Lock();

            this.RunStartupService();
        }
    }
}
