/*
 * Base class for the ordered startup phases. Execute starts the subclass's ExecuteRoutine as a
 * coroutine. ShutDown only raises a flag that subclasses check; the coroutine itself is not
 * stopped here. Two helpers reset and show the loading screen, and post progress increments to it.
 */
namespace Sugar.Services.Startup
{
	using Common;
	using System.Collections;
	using UI;
	using Audio;
	using UI.LoadingScreen;
	using UnityEngine;
	using Application = Sugar.Application;

	public abstract class StartupPhase
	{
		/// <summary>
		/// Set by ShutDown; a subclass must test it after a yield to stop early.
		/// </summary>
		protected bool shutdown = false;

		private Coroutine executeCoroutine;

		public void Execute()
		{
			executeCoroutine = Application.SystemServices.RunAsCoroutine (ExecuteRoutine);
		}

		protected abstract IEnumerator ExecuteRoutine();

		public virtual void ShutDown()
		{
			shutdown = true;
		}

		protected void ShowLoadingScreen()
		{
			// The cast assumes the loading screen canvas is a LoadingScreenCanvasScript; the
			// progress bar is reset before the window opens, so each phase that calls this starts
			// the bar from its reset state.
			LoadingScreenCanvasScript lcs = Application.SystemServices.SceneResources.UIManager.LoadingScreenCanvas as LoadingScreenCanvasScript;
			lcs.ProgressBar.Reset();
			lcs.GetWindow().Open(true);
		}

		protected void IncrementLoadingScreen( float value )
		{
			Messages.Post<float>(MessageType.LoadingScreen, LoadingScreenMessage.IncrementProgressBar, value);
		}
	}
}
