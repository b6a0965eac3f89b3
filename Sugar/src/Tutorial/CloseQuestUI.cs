/*
 * Tutorial step that waits for a notify from the dialog manager, then closes the merchant window
 * on cleanup. Setup disables the raycaster and hooks a one-shot Notify that marks the step clicked
 * and re-evaluates it.
 */
using DG.Tweening;
using UnityEngine;
using Sugar.Common;


namespace Sugar.Tutorial
{
	public class CloseQuestUI : DefaultStep
	{
		public override void Setup ()
		{
            if (!IsReady)
            {
                DisableRayCaster();

                notifyTutorial = Application.SystemServices.SystemManager.DialogManager;
                notifyTutorial.Notify = param =>
                {
                    // The handler and reference are cleared before Evaluate, so a second notify
                    // cannot retrigger the step.
                    notifyTutorial.Notify = null;
                    notifyTutorial = null;
                    buttonClicked = true;
                    Evaluate();
                };

                IsReady = notifyTutorial != null;
            }
		}
		
		public override string Cleanup ()
		{
			Application.SystemServices.SystemManager.TutorialManager.DestroyArrow(StepInfo.DialogName);
            Application.SystemServices.SceneResources.UIManager.MerchantCanvas.GetWindow().Close(true);
			
			return base.Cleanup ();
		}
	}
}
