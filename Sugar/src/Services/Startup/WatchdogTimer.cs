/*
 * Ends the app if startup takes too long. Start runs a coroutine that waits DURATION seconds, then
 * posts Engine Terminate tagged "WatchdogTimer". Stop cancels it before that happens.
 */
using UnityEngine;
using System.Collections;
using Sugar.Services.Engine;

namespace Sugar.Services.Startup
{
	public class WatchdogTimer
	{
		private const int DURATION = 135; // in seconds

		private Coroutine timerCoroutine;

		public void Start()
		{
			timerCoroutine = Application.SystemServices.RunAsCoroutine(Countdown);
		}

		/// <summary>
		/// Stops the coroutine and clears the handle.
		/// </summary>
		public void Stop()
		{
			Application.SystemServices.StopRunAsCoroutine(timerCoroutine);
			timerCoroutine = null;
		}

		private IEnumerator Countdown()
		{
			yield return new WaitForSeconds(DURATION);

			Common.Messages.Post<string>(Common.MessageType.Engine, EngineMessage.Terminate, "WatchdogTimer");
		}
	}
}
