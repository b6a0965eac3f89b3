/*
 * Dialog-only step shown while the first in-progress quest runs, with the merchant window opened.
 * When that quest's timer expires, the handler unsubscribes, sets a flag and closes the dialog. If
 * the step is then complete, NextStep returns step "7" instead of the configured next step. A step
 * that is not complete returns the restore step.
 */
using System.Linq;
using DG.Tweening;
using UnityEngine;
using Sugar.Quests;

namespace Sugar.Tutorial
{
	public class TradeRouteInProgress : DialogOnlyStep
	{
		private QuestController questController;
		private bool timerExpired;

		public override void Setup ()
		{
			base.Setup ();
			
			// First throws when no quest is in progress.
			questController = Application.SystemServices.SystemManager.QuestManager.QuestsInProgress.First();

            if (questController != null)
            {
                // Attached after any handlers the quest command already has.
                questController.TimerExpiredCommand.AddHandlerToEnd(TimerExpired);
            }

		    Application.SystemServices.SceneResources.UIManager.MerchantCanvas.GetWindow().Open(true);
		}

	    public override string Cleanup ()
		{
		    if (questController != null)
		    {
		        questController.TimerExpiredCommand.RemoveHandler(TimerExpired);

		    }

            return base.Cleanup();
		}

        void TimerExpired(object sender)
        {
            // The flag is set before the dialog closes, so NextStep sees the expiry.
            timerExpired = true;

            if (questController != null)
            {
                questController.TimerExpiredCommand.RemoveHandler(TimerExpired);
            }

            Application.SystemServices.SystemManager.DialogManager.Close();
        }

		protected override string NextStep ()
		{
			if (IsComplete) 
			{
                if (timerExpired)
                {
                    return "7";
                }
                else
                {
                    return StepInfo.NextStep;
                }
			}
			
			return StepInfo.RestoreToStep;
		}
	}
}
