/*
 * Tutorial step that closes the slideout panel, pans the world camera to the first space and waits
 * for a notify from the dialog manager. Readiness depends only on the dialog manager being
 * present. Cleanup destroys the arrow named after the step's dialog.
 */
using System.Linq;
using DG.Tweening;
using UnityEngine;
using Sugar.Common;
using Sugar.WorldObjects.Spaces;

namespace Sugar.Tutorial
{
	public class PanToGreatHallStep : DefaultStep
	{
		public override void Setup ()
		{
            if (!IsReady)
            {
                SlideoutPanelCanvasScript slideoutCanvas = Application.SystemServices.SceneResources.UIManager.SlideoutPanelCanvas as SlideoutPanelCanvasScript;
                slideoutCanvas.ClosePanel();

                DisableRayCaster();

                SpaceController gh = Application.SystemServices.SystemManager.SpacesManager.Controllers.First();
                ICamera camera = Application.SystemServices.SceneResources.WorldCamera;

                Vector3 world = gh.RenderedSpace.WorldPosition;
                // TransformDirection rotates the collider's local center offset without applying
                // position or scale; the object's position is added next. For example, a world
                // position of (10,0,0) plus a rotated center of (0,2,0) aims at (10,2,0).
                Vector3 lcSpace = gh.RenderedSpace.UnityGameObject.transform.TransformDirection(gh.RenderedSpace.BoxCollider.center);
                Vector3 wcSpace = world + lcSpace;

                camera.PanTo(wcSpace, 5.0f, Ease.InOutSine);

                // Create notify tutorial
                notifyTutorial = Application.SystemServices.SystemManager.DialogManager;
                notifyTutorial.Notify = param =>
                {
                    // The handler clears itself before evaluating, so it can fire at most once.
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
			
			return base.Cleanup ();
		}
	}
}
