/*
 * Plays the task-complete sound before the window opens. On close it posts an unlock-display
 * message to the bank. Then, only in the normal engine state, it builds an objective string from
 * the task held by canvasScript and sends it to the analytics service with the current level and
 * both bank balances.
 */
using Sugar.AbstractObjects;
using Sugar.Common;
using Sugar.Services.Engine;
using Sugar.Tasks;
using UnityEngine;

namespace Sugar.UI.TaskComplete
{
    public class TaskCompleteWindowScript : WindowScript
    {
        public TaskCompleteCanvasScript canvasScript; //access the script that opened this windows so that we have access to the task

        public override void Open(bool allowAnimation = true)
        {
            Application.SystemServices.AudioManager.PlaySound("taskcomplete", true, false, true);
            base.Open(allowAnimation);
        }

        public override void Close(bool allowAnimation)
        {
            base.Close(allowAnimation);
            // Posted after the base close, so the bank display is unlocked on every close,
            // whatever the engine state.
            Messages.Post(MessageType.Bank, BankMessage.UnlockDisplay);

            // Report task completed event
            if (Application.SystemServices.EngineService.State == EngineState.Normal)
            {
                // Depends on canvasScript, which Create assigns, and on SetTask having stored a
                // task.
                TaskData task = canvasScript.taskData;
                string objectiveDetails;

                // For example, task 12 titled "Build" with no description gives "12 Build"; a
                // description is added as a third space-separated part.
                if (string.IsNullOrEmpty(task.Description))
                {
                    objectiveDetails = string.Format("{0} {1}", task.TaskId, task.Title);
                }
                else
                {
                    objectiveDetails = string.Format("{0} {1} {2}", task.TaskId, task.Title, task.Description);
                }

                Global globalData = Application.SystemServices.GlobalData;

                Debug.Log(objectiveDetails);
                Application.SystemServices.AnalyticsService.ShowTaskCompleteEngagement(objectiveDetails, globalData.Level.CurrentLevel, globalData.Bank1.Balance, globalData.Bank2.Balance);
            }
        }
    }
}
