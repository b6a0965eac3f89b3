/*
 * Resets the camera to orientation 0, tells SystemManager about it, then starts a 5.5-second eased
 * pan to startingCameraPos at zoom startingZoomLevel before the default setup.
 */
using UnityEngine;
using Sugar.UI;
using Sugar.WorldObjects;
using Sugar.UI.Tutorial;
using DG.Tweening;

namespace Sugar.Tutorial {
    public class EnterBuildModeB : DefaultStep {
        /// <summary>
        /// Public and static, so other code can read or change the start values.
        /// </summary>
        public static float startingZoomLevel = 2.4f;
        public static Vector3 startingCameraPos = new Vector3(20.636362f, 0, 45);

        public override void Setup() {
            ICamera camera = Application.SystemServices.SceneResources.WorldCamera;
            camera.Orientation = 0;
            // Passes the value just set so the manager matches the camera.
            Application.SystemServices.SystemManager.SetCameraOrientation(camera.Orientation);

            camera.PanTo(startingCameraPos, 5.5f, Ease.InOutSine, startingZoomLevel, 1.1f, 0.65f);
            base.Setup();
        }
    }
}
