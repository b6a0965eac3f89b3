/*
 * Carries the game through a trip to the background and back. Run records the stop time and
 * announces the transition. Unless the player is visiting, it also stops tutorials, resets the
 * game state, schedules push notifications, and waits for the save and upload to finish before
 * posting EnterBackgroundComplete. Resume reconfigures audio, clears notifications and hands the
 * stored stop time to a RestartValidator. Its PlaySessionValidationComplete reply either leaves
 * recovery to EngineService or resumes timers, tutorials, coffers and daily rewards and posts
 * Resumed. The constructor registers listeners that stay active until ShutDown removes them.
 */
using Sugar.Audio;
using Sugar.Common;
using Sugar.Services.CloudMine;
using Sugar.Services.Player;
using System;
using System.Collections;

namespace Sugar.Services.Background
{
    public class BackgroundSession
    {
        public BackgroundSession()
        {
            this.CreateListeners();
        }

        private void CreateListeners()
        {
            Messages.Listen<bool>(MessageType.Background, BackgroundMessage.PlaySessionValidationComplete, this.PlaySessionValidationHandler);
            Messages.Listen(MessageType.Background, BackgroundMessage.QuickResume, this.QuickResume);
        }

        private void RemoveListeners()
        {
            Messages.Remove<bool>(MessageType.Background, BackgroundMessage.PlaySessionValidationComplete, this.PlaySessionValidationHandler);
            Messages.Remove(MessageType.Background, BackgroundMessage.QuickResume, this.QuickResume);
        }

        public IEnumerator Run()
        {
            // Stored in whole seconds from the server-adjusted clock; UpdateCoffer later subtracts
            // it to get the time spent away, and Resume passes it to the validator.
            Application.SystemServices.GlobalData.StopTime = Convert.ToInt64(Application.SystemServices.EngineService.CurrentTimeInSeconds);

            Messages.Post(MessageType.Background, BackgroundMessage.EnteringBackground);

            if (!Application.SystemServices.VisitService.Visiting)
            {
                var systemServices = Application.SystemServices;
                systemServices.SystemManager.TutorialManager.Stop();
                systemServices.GlobalData.GameSubState.Set("NotSet");
                systemServices.GlobalData.GameState.Set("Normal");

                this.SchedulePushNotifications();

                // The coroutine stays suspended until CloudMine posts FileUploadComplete.
                // SavePlayerData triggers PlayerService to save with timers stopped and request a
                // background upload, so EnterBackgroundComplete is only posted after that upload.
                yield return MessageLock.Wait(this.SavePlayerData, MessageType.CloudMine, CloudMineMessage.FileUploadComplete);
            }

            // Posted in both cases: immediately when visiting, or after the upload when not.
            Messages.Post(MessageType.Background, BackgroundMessage.EnterBackgroundComplete);
        }

        private void SchedulePushNotifications()
        {
            Application.SystemServices.PushNotificationService.ScheduleAllNotifications();
        }

        private void ClearPushNotifications()
        {
            Application.SystemServices.PushNotificationService.CancelAllNotifications();
        }

        private void SavePlayerData()
        {
            Messages.Post(MessageType.Player, PlayerMessage.SaveForShutdown);
        }

        public void Resume()
        {
            // StopTime is kept as a signed long, while the validator takes an unsigned value.
            var oldTime = Convert.ToUInt64(Application.SystemServices.GlobalData.StopTime);

            this.ConfigureAudio();
            this.ClearPushNotifications();

            var validator = new RestartValidator();
            validator.Run(oldTime);
        }

        private void QuickResume()
        {
            Application.SystemServices.GlobalData.CompleteTasks();
        }

        private void PlaySessionValidationHandler(bool restartRequired)
        {
            // When a restart is required nothing is resumed here; EngineService stops all
            // coroutines and runs its restart instead.
            if (!restartRequired)
            {
                // While visiting, no timers, tutorials, coffers or rewards were stopped, so only
                // Resumed is posted.
                if (!Application.SystemServices.VisitService.Visiting)
                {
                    this.ResumeTimers();
                    this.ResumeActiveTutorials();
                    this.UpdateCoffer();
                    Application.SystemServices.SystemManager.DailyRewardsManager.CheckForRewards();
                }

                Messages.Post(MessageType.Background, BackgroundMessage.Resumed);
            }
        }

        private void ConfigureAudio()
        {
            Messages.Post(MessageType.Audio, AudioMessage.ConfigureAudio);
        }

        private void ResumeTimers()
        {
            Application.SystemServices.SystemManager.TimerManager.ResumeTimers();
        }

        private void ResumeActiveTutorials()
        {
            Application.SystemServices.SystemManager.TutorialManager.ResumeActiveTutorials();
        }

        private void UpdateCoffer()
        {
            // Both values are in seconds. For example, a StopTime of 1000 and a current time of
            // 1600 give 600 seconds of background time for the coffers.
            long secondsPassedInBackground = (long)Application.SystemServices.EngineService.CurrentTimeInSeconds - Application.SystemServices.GlobalData.StopTime;
            Application.SystemServices.SystemManager.CofferManager.UpdateCoffersBasedOnElapsedTime(secondsPassedInBackground);
        }

        /// <summary>
        /// Called by EngineService once validation completes; without it a discarded session would
        /// keep answering later validation and QuickResume messages.
        /// </summary>
        public void ShutDown()
        {
            this.RemoveListeners();
        }
    }
}
