/*
 * Runs visits to another player's castle. A visit message builds the matching downloader, and
 * Download starts the watchdog, opens the loading screen and starts the request. DownloadComplete
 * stores the visit data and begins an observer session on the downloaded database.
 * ObserverSessionStartComplete then stops the watchdog and sets the game state to "Visiting". A
 * failure opens the visiting-failed window and, when a visit is already in progress, goes back to
 * the player's own session through ReturnToPlaySessionRoutine, which waits for
 * PlaySessionStartComplete before restoring the "Normal" state.
 */
using UnityEngine;

using Sugar.Common;
using Sugar.UI.LoadingScreen;
using Sugar.Services.Player;
using Sugar.Services.Visit.Downloader;
using Sugar.Services.Startup;

namespace Sugar.Services.Visit
{
    public class VisitService
    {
		public bool Visiting { get; private set; }
		public VisitData VisitData { get; private set; }

        /// <summary>
        /// Started when a download begins. Stopped when the observer session starts or when a
        /// download or user-data load fails.
        /// </summary>
        WatchdogTimer watchdogTimer = new WatchdogTimer();
        /// <summary>
        /// Holds the downloader most recently created by a visit handler. ShutDownDownloader shuts
        /// it down and sets it back to null.
        /// </summary>
        VisitDownloader downloader;

        //[ Constructor ]
        public VisitService() {
			CreateListeners();
		}

		/// <summary>
		/// Called only from the constructor. After that, the service acts only in response to these
		/// messages.
		/// </summary>
		private void CreateListeners()
		{
			Messages.Listen(MessageType.Player, PlayerMessage.ObserverSessionStartComplete, ObserverSessionStartComplete);
			
			Messages.Listen<VisitData>(MessageType.Visit, VisitMessage.DownloadComplete, DownloadComplete);
			Messages.Listen(MessageType.Visit, VisitMessage.DownloadFailed, DownloadFailed);
			Messages.Listen(MessageType.Visit, VisitMessage.LoadUserDataFailed, LoadUserDataFailed);
			
			Messages.Listen(MessageType.Visit, VisitMessage.VisitSelrelia, VisitSelrelia);
			Messages.Listen<string>(MessageType.Visit, VisitMessage.VisitFacebook, VisitFacebook);
			Messages.Listen<string>(MessageType.Visit, VisitMessage.VisitFriend, VisitFriend);
			Messages.Listen<string>(MessageType.Visit, VisitMessage.VisitGameCenter, VisitGameCenter);			
			Messages.Listen(MessageType.Visit, VisitMessage.VisitRandom, VisitRandom);
			Messages.Listen(MessageType.Visit, VisitMessage.ReturnToPlaySession, ReturnToPlaySession);
		}

		private void VisitSelrelia() {
			downloader = new VisitSelreliaDownloader();
			Download(downloader);
		}
		private void VisitFacebook(string facebookId) {
			downloader = new VisitFacebookDownloader(facebookId);
			Download(downloader);
		}
		private void VisitFriend(string friendId) {
			downloader = new VisitFriendDownloader(friendId);
			Download(downloader);
		}
		private void VisitGameCenter(string gameCenterId) {
			downloader = new VisitGameCenterDownloader(gameCenterId);
			Download(downloader);
		}
		private void VisitRandom() {
			downloader = new VisitRandomDownloader();
			Download(downloader);
		}
		
		/// <summary>
		/// The parameter hides the field of the same name. The watchdog and loading screen are
		/// started before the request goes out.
		/// </summary>
		private void Download(VisitDownloader downloader) {
			watchdogTimer.Start();
			Application.SystemServices.SceneResources.UIManager.LoadingScreenCanvas.GetWindow().Open();
			downloader.Download();
		}

		/// <summary>
		/// Visiting becomes true here, before the observer session has started. After this point, a
		/// later DownloadFailed takes the return-to-play-session branch.
		/// </summary>
		private void DownloadComplete(VisitData visitData) {
			Messages.Post<float>(MessageType.LoadingScreen, LoadingScreenMessage.IncrementProgressBar, 50f); // 1 of x
			
			VisitData = visitData;
			Visiting = true;
			Application.SystemServices.PlayerService.BeginObserverSession(visitData.DatabasePath);
			ShutDownDownloader();
		}
		
		private void DownloadFailed() {
			watchdogTimer.Stop();
			
			Application.SystemServices.SceneResources.UIManager.VisitingFailedCanvas.GetWindow().Open();
			
			ShutDownDownloader();
			
			// Visiting stays true after a finished visit until the return routine clears it. A
			// failed download started from inside a visit therefore reloads the player's own
			// session. Otherwise the player's session is still loaded, so only the state is reset
			// and the loading screen is finished.
			if (Visiting) {
				ReturnToPlaySession();
			}
			else {
				SetNormal();
				Messages.Post(MessageType.LoadingScreen, LoadingScreenMessage.Finish);
			}
		}
		
		/// <summary>
		/// Because the field is cleared, a second call finds null and does nothing.
		/// </summary>
		private void ShutDownDownloader() {
			if (downloader != null) {
				downloader.ShutDown();
				downloader = null;
			}
		}
		
		/// <summary>
		/// Unlike DownloadFailed, this does not shut down the downloader and always goes back to
		/// the play session, whatever the value of Visiting.
		/// </summary>
		private void LoadUserDataFailed() {
			watchdogTimer.Stop();
			
			Application.SystemServices.SceneResources.UIManager.VisitingFailedCanvas.GetWindow().Open();

			ReturnToPlaySession();
		}
		
		/// <summary>
		/// Reached through a Player message once BeginObserverSession has finished. This is the
		/// last step of a successful visit.
		/// </summary>
		private void ObserverSessionStartComplete() {
			watchdogTimer.Stop();
			
			// [ Set Game State ]
			Application.SystemServices.GlobalData.GameState.Set("Visiting");
			Application.SystemServices.GlobalData.GameSubState.Set("NotSet");	
			
			Messages.Post(MessageType.LoadingScreen, LoadingScreenMessage.Finish);
		}
		
		/// <summary>
		/// Runs as a coroutine because the routine has to yield until the play session reports that
		/// it has started.
		/// </summary>
		private void ReturnToPlaySession()
		{
			Application.SystemServices.RunAsCoroutine(ReturnToPlaySessionRoutine);
		}
		
		System.Collections.IEnumerator ReturnToPlaySessionRoutine() {
			Visiting = false;
			
			// The progress bar is reset so that the 50 increment below starts from empty.
			var loadingScreen = Application.SystemServices.SceneResources.UIManager.LoadingScreenCanvas as LoadingScreenCanvasScript;
			loadingScreen.ProgressBar.Reset();
			loadingScreen.GetWindow().Open();
			
			// 1 of x
			Messages.Post<float>(MessageType.LoadingScreen, LoadingScreenMessage.IncrementProgressBar, 50f);

            // Get ready to listen for PlaySessionStartComplete.
            var playSessionLock = new MessageLock(MessageType.Player,
            	PlayerMessage.PlaySessionStartComplete);

			// Tell Service to return to play session.
            BeginPlaySession();
			
			// The lock is created before BeginPlaySession, so a completion message posted during
			// that call is still caught. The coroutine stays suspended here until
			// PlaySessionStartComplete arrives.
			yield return playSessionLock.Lock();

            // Set game state
            SetNormal();
            Application.SystemServices.GlobalData.CompleteTasks();
			            
            Messages.Post(MessageType.LoadingScreen, LoadingScreenMessage.Finish);
        }
		
		/// <summary>
		/// Reopens the current player's own database, unlike the visited database used by the
		/// observer session.
		/// </summary>
		private void BeginPlaySession() {
			var path = PathUtility.GetCurrentPlayerDatabasePath();
			Application.SystemServices.PlayerService.BeginPlaySession(path);
		}
		
		/// <summary>
		/// Clears Visiting as well as the game state. Both the failed-download path and the return
		/// routine use it.
		/// </summary>
		private void SetNormal() {
			Visiting = false;
			
			Application.SystemServices.GlobalData.GameState.Set("Normal");
			Application.SystemServices.GlobalData.GameSubState.Set("NotSet");			
		}
	}
}
