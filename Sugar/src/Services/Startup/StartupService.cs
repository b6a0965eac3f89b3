/*
 * Drives application startup through three phases in order, linked by messages. Run registers the
 * listeners, starts a watchdog timer and executes phase one. Each PhaseXComplete message shuts the
 * current phase down, drops it and starts the next. After phase three it closes the loading
 * screen, stops the watchdog, announces completion, completes pending tasks and removes its
 * listeners. An engine ShutDownServices message instead tears down whichever phase is still
 * active.
 */
using UnityEngine;
using Sugar.UI.LoadingScreen;

namespace Sugar.Services.Startup
{
	public class StartupService
	{
		/// <summary>
		/// The timer built here is replaced by a new one in StartWatchdogTimer.
		/// </summary>
		private WatchdogTimer watchdogTimer = new WatchdogTimer();

		private StartupPhaseOne phaseOne;

		private StartupPhaseTwo phaseTwo;

		private StartupPhaseThree phaseThree;

		/// <summary>
		/// Listeners are registered before phase one executes, so a completion message posted
		/// during Execute is not missed.
		/// </summary>
		public void Run()
		{
			CreateListeners();
			StartWatchdogTimer();
			StartPhaseOne();
		}

		private void CreateListeners()
		{
			Common.Messages.Listen(Common.MessageType.Startup, StartupMessage.PhaseOneComplete, PhaseOneComplete);
			Common.Messages.Listen(Common.MessageType.Startup, StartupMessage.PhaseTwoComplete, PhaseTwoComplete);
			Common.Messages.Listen(Common.MessageType.Startup, StartupMessage.PhaseThreeComplete, PhaseThreeComplete);
			Common.Messages.Listen(Common.MessageType.Engine, Engine.EngineMessage.ShutDownServices, ShutDown);
		}   

		private void RemoveListeners()
		{
			Common.Messages.Remove(Common.MessageType.Startup, StartupMessage.PhaseOneComplete, PhaseOneComplete);
			Common.Messages.Remove(Common.MessageType.Startup, StartupMessage.PhaseTwoComplete, PhaseTwoComplete);
			Common.Messages.Remove(Common.MessageType.Startup, StartupMessage.PhaseThreeComplete, PhaseThreeComplete);
			Common.Messages.Remove(Common.MessageType.Engine, Engine.EngineMessage.ShutDownServices, ShutDown);
		}

		private void StartWatchdogTimer()
		{
			watchdogTimer = new WatchdogTimer();
			watchdogTimer.Start();
		}

		private void StopWatchdogTimer()
		{
			watchdogTimer.Stop();
			watchdogTimer = null;
		}

		private void StartPhaseOne() 
		{
			phaseOne = new StartupPhaseOne();
			phaseOne.Execute();
		}

		/// <summary>
		/// Relies on phaseOne having been set by StartPhaseOne; the next phase is created only
		/// after the previous one is shut down.
		/// </summary>
		private void PhaseOneComplete()
		{
			phaseOne.ShutDown();
			phaseOne = null;
			StartPhaseTwo();
		}

		private void StartPhaseTwo() 
		{
			phaseTwo = new StartupPhaseTwo();
			phaseTwo.Execute();
		}	

		private void PhaseTwoComplete()
		{
			phaseTwo.ShutDown();
			phaseTwo = null;
			StartPhaseThree();
		}	

		private void StartPhaseThree() 
		{
			phaseThree = new StartupPhaseThree();
			phaseThree.Execute();
		}	

		/// <summary>
		/// The loading screen is closed and the watchdog stopped before StartupComplete is posted;
		/// listeners are removed last, after tasks are completed.
		/// </summary>
		private void PhaseThreeComplete()
		{
			phaseThree.ShutDown();
			phaseThree = null;

			CloseLoadingScreen();
			StopWatchdogTimer();

			Common.Messages.Post(Common.MessageType.Startup, StartupMessage.StartupComplete);
			Common.Messages.Post(Common.MessageType.LoadingScreen, LoadingScreenMessage.Finish);

			CompleteTasks();

			RemoveListeners();
		}

		private void CloseLoadingScreen()
		{
			// Fills the progress bar to its maximum before closing the window, so the bar ends
			// full.
			LoadingScreenCanvasScript loadingScreenCanvasScript = Application.SystemServices.SceneResources.UIManager.LoadingScreenCanvas as LoadingScreenCanvasScript;
			loadingScreenCanvasScript.ProgressBar.SetValue(loadingScreenCanvasScript.ProgressBar.MaxValue);
			loadingScreenCanvasScript.GetWindow().Close(true);
		}

		/// <summary>
		/// Pending tasks are completed only on the player's own data, not while visiting.
		/// </summary>
		private void CompleteTasks()
		{
			if (!Application.SystemServices.VisitService.Visiting)
			{
				Application.SystemServices.GlobalData.CompleteTasks();
			}
		}

		/// <summary>
		/// Shuts down only the phases still held; each is nulled so it is not shut down twice.
		/// </summary>
		private void ShutDown()
		{
			if (phaseOne != null)
			{
				phaseOne.ShutDown();
				phaseOne = null;
			}

			if (phaseTwo != null)
			{
				phaseTwo.ShutDown();
				phaseTwo = null;
			}

			if (phaseThree != null)
			{
				phaseThree.ShutDown();
				phaseThree = null;
			}

			RemoveListeners();
		}
	}
}
