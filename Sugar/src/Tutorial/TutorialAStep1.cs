using UnityEngine;
using Sugar.UI;
using Sugar.WorldObjects;
using Sugar.UI.Tutorial;

namespace Sugar.Tutorial {
    public class TutorialAStep1 : DialogOnlyStep {
        /// <summary>
        /// Shared starting camera values. EnterBuildMode also reads startingCameraPos.
        /// </summary>
        public static readonly Vector3 startingCameraPos = new Vector3(17.181818f, 0, 39.18182f);
        public const float startingZoomLevel = 1.2f;

        /// <summary>
        /// Sets zoom and position at once, with no pan, then runs the dialog step setup.
        /// </summary>
        public override void Setup() {
            ICamera camera = Application.SystemServices.SceneResources.WorldCamera;
            camera.Zoom = startingZoomLevel;
            camera.Position = startingCameraPos;

            base.Setup();
        }
    }
}
