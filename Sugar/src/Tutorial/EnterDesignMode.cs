/*
 * Sets the camera zoom from the step's configured CameraPanTo.Y and centers the camera on the
 * first space, flattened to ground level, before the default setup.
 */
using UnityEngine;
using Sugar.Common;
using Sugar.UI.Tutorial;
using DG.Tweening;

namespace Sugar.Tutorial {
    public class EnterDesignMode : DefaultStep {
        public override void Setup() {
            ICamera camera = Application.SystemServices.SceneResources.WorldCamera;
            camera.Zoom = StepInfo.CameraPanTo.Y;

            // Takes the first entry in SpacesManager.Controllers, so at least one space must
            // exist.
            Vector3 position = Application.SystemServices.SystemManager.SpacesManager.Controllers[0].RenderedSpace.GetWorldCenter();
            position.y = 0;
            camera.Position = DragSecondWall.GetCameraPanToPosition(position);
            base.Setup();
        }
    }
}
