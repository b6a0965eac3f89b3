/*
 * Tutorial step on the merchant window that finishes when the first in-progress quest's timer
 * expires. Setup opens the window, runs the base setup, and attaches TimerExpired to that quest.
 * With no quest in progress, the step completes at once. The button's Notify only marks the click
 * and expires the quest timer; Evaluate is called from TimerExpired. NextStep moves forward when
 * the step is complete and otherwise returns the restore step.
 */
using System.Linq;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using Sugar.Services.Engine;
using Button = UnityEngine.UI.Button;
using Sugar.Common;
using Sugar.Quests;

namespace Sugar.Tutorial
{
	public class FinishNowStep : DefaultStep
	{
		private QuestController questController;
		
		public override void Setup ()
		{
			Sugar.UI.ICanvas canvas = Application.SystemServices.SceneResources.UIManager.MerchantCanvas;
			// Opened first, because the button search in SetupButton skips inactive children.
			canvas.GetWindow().Open( false );
			
			base.Setup ();

		    if (Application.SystemServices.SystemManager.QuestManager.QuestsInProgress.Count > 0)
		    {
		        questController = Application.SystemServices.SystemManager.QuestManager.QuestsInProgress.FirstOrDefault();

		        if (questController != null)
		        {
		            // AddHandlerToEnd places this handler after any handlers already registered on
		            // the quest's command.
		            questController.TimerExpiredCommand.AddHandlerToEnd(TimerExpired);
		        }
		    }
		    else
		    {
		        CompleteAndNotify();
		    }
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
            if (questController != null)
            {
                // Unsubscribes on the first call, so a repeated expiry does not evaluate the step
                // again.
                questController.TimerExpiredCommand.RemoveHandler(TimerExpired);
            }

	        buttonClicked = true;
            Evaluate();
        }

        protected override void SetupButton(string panelName, string buttonName)
		{			
			Sugar.UI.ICanvas canvas = Application.SystemServices.SceneResources.UIManager.MerchantCanvas;
			Tutorial.TutorialManager tutorialManager = Application.SystemServices.SystemManager.TutorialManager;

		    // Passing false searches only active children of the merchant canvas.
		    Component[] components = canvas.GetGameObject().GetComponentsInChildren(typeof(ButtonNotifyTutorialScript), false);
			Component component = components.FirstOrDefault (x => x.name == buttonName);
			if(component != null)
			{
				notifyTutorial = component.GetComponent<ButtonNotifyTutorialScript>();
				tutorialManager.MoveToLayer (((ButtonNotifyTutorialScript)notifyTutorial).gameObject, tutorialManager.UICameraLayerName);
				
				if (notifyTutorial != null)
				{
					notifyTutorial.Notify = param => 
					{ 
						buttonClicked = true;
                        // Forces the quest timer to Expired with zero time left instead of waiting
                        // it out.
                        questController.QuestTimer.State.Set("Expired");
                        questController.QuestTimer.TimeRemaining = 0;
					};
				}

                // The merchant canvas gets the raycaster only when the named button was found.
                tutorialManager.AddRaycaster(canvas);
			}
		}
		
		protected override string NextStep ()
		{
			if (IsComplete) 
			{
				return StepInfo.NextStep;
			}
			
			return StepInfo.RestoreToStep;
		}
	}
}
