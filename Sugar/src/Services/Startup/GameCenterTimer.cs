/*
 * Posts GameCenterNoResponse once, 20 seconds after Start, unless Stop cancels the countdown
 * first.
 */
using Sugar.Common;
using Sugar.Services.GameCenter;
using Sugar.Services.IAPStore;
using System.Collections;
using UnityEngine;

namespace Sugar.Services.Startup
{
    public class GameCenterTimer
    {
        const int DURATION = 20;

        Coroutine timerCoroutine;

        /// <summary>
        /// Calling Start twice replaces the stored handle, so Stop then cancels only the newest
        /// countdown.
        /// </summary>
        public void Start()
        {
            timerCoroutine = Application.SystemServices.RunAsCoroutine(Countdown);
        }

        public void Stop()
        {
            Application.SystemServices.StopRunAsCoroutine(timerCoroutine);
            timerCoroutine = null;
        }

        IEnumerator Countdown()
        {
            // WaitForSeconds uses scaled time, so a changed Time.timeScale stretches or shortens
            // the wait.
            yield return new WaitForSeconds(DURATION);
            Messages.Post(MessageType.GameCenter, GameCenterMessage.GameCenterNoResponse);
        }
    }
}
