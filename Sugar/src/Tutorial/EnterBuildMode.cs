/*
 * Puts the camera at TutorialAStep1's starting position with zoom 1.2 before running the default
 * step setup.
 */
using UnityEngine;
using Sugar.UI;
using Sugar.WorldObjects;
using Sugar.UI.Tutorial;

namespace Sugar.Tutorial {
    public class EnterBuildMode : DefaultStep {
        public override void Setup() {
            ICamera camera = Application.SystemServices.SceneResources.WorldCamera;
            camera.Zoom = 1.2f;
            camera.Position = TutorialAStep1.startingCameraPos;

            base.Setup();
        }
    }
}
