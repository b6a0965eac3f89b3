/*
 * Tutorial step that hides the advisor tasks on the task canvas and waits for a one-shot notify
 * from the dialog manager. It removes the dialog's arrow on cleanup.
 */
using DG.Tweening;
using UnityEngine;
using Sugar.Common;
using Sugar.UI.Tasks;

namespace Sugar.Tutorial
{
	public class TaskUIRoomTaskTabStep : DefaultStep
	{
		public override void Setup ()
		{
            if (!IsReady)
            {
                DisableRayCaster();

                notifyTutorial = Application.SystemServices.SystemManager.DialogManager;
                notifyTutorial.Notify = param =>
                {
                    // The handler clears itself before Evaluate, so it fires at most once.
                    notifyTutorial.Notify = null;
                    notifyTutorial = null;
                    buttonClicked = true;
                    Evaluate();
                };

                TaskCanvasScript taskCanvas = Application.SystemServices.SceneResources.UIManager.TaskCanvas as TaskCanvasScript;
                taskCanvas.SetAdvisorTasksActive(false);

                IsReady = notifyTutorial != null;
            }
		}

		public override string Cleanup ()
		{
			Application.SystemServices.SystemManager.TutorialManager.DestroyArrow(StepInfo.DialogName);
			
			return base.Cleanup ();
		}
	}
}
