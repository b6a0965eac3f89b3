/*
 * Tutorial step that listens to the first in-progress quest while waiting for a button moved to
 * the UI layer. If the quest timer expires before a click, the step still completes, but NextStep
 * closes the rush-quest window and returns the restore step. A real click moves on to the
 * configured next step.
 */
using System.Linq;
using DG.Tweening;
using UnityEngine;
using Sugar.Quests;

namespace Sugar.Tutorial
{
	public class RushQuestStep : DefaultStep
	{
        bool timerExpired;

        QuestController questController;

		public override void Setup ()
		{
		    // First throws when no quest is in progress.
		    questController = Application.SystemServices.SystemManager.QuestManager.QuestsInProgress.First();

		    if (questController != null)
		    {
		        questController.TimerExpiredCommand.AddHandler(TimerExpired);
		    }

		    base.Setup();
		}

        protected override void SetupButton(string panelName, string buttonName)
        {
			notifyTutorial = Application.SystemServices.SystemManager.TutorialManager.MoveToUILayer
                (panelName, buttonName);
        }
				
		void TimerExpired(object sender)
		{
            if (questController != null)
		    {
                // Unsubscribes on the first expiry, so the handler runs only once.
                questController.TimerExpiredCommand.RemoveHandler(TimerExpired);
		    }

		    // Set before Evaluate so that NextStep can tell an expiry apart from a click.
		    timerExpired = true;
            buttonClicked = true;

		    Evaluate();
        }
		
		protected override string NextStep ()
		{
			if (IsComplete) 
			{
                if (timerExpired)
                {
                    Application.SystemServices.SceneResources.UIManager.RushQuestCanvas.GetWindow().Close(true);
		            return StepInfo.RestoreToStep;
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
