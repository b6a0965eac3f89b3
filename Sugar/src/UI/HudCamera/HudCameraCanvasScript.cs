/*
 * Camera-mode HUD. Cancel closes the share-complete window and sets the game state back to Normal.
 * The camera button takes a screenshot with the HUD hidden, then reopens the HUD and the share
 * window.
 */
using UnityEngine;
using UnityEngine.UI;
using Sugar.Common;
using Sugar.UI.HudCamera;
using Sugar.WorldObjects;

namespace Sugar.UI.HudCamera {
    public class HudCameraCanvasScript : BaseCanvas {
        public static HudCameraCanvasScript Create(string layer, int sortingOrder) {
            GameObject hudGo = (GameObject)Instantiate(Resources.Load("UI/HUD - Camera/Prefabs/HudCameraCanvas"));
            HudCameraCanvasScript hudCs = hudGo.GetComponent<HudCameraCanvasScript>();

            //Initalizes the prefab
            BaseCanvas.Initialize(hudCs, layer, sortingOrder);

            return hudCs;
        }

        public void OnCancelClicked() {
            Application.SystemServices.SceneResources.UIManager.FacebookCompleteCanvas.GetWindow().Close(true);
            // Leaving camera mode goes through the global game state.
            Application.SystemServices.GlobalData.GameState.Set("Normal");
        }

        public void OnCameraClicked() {
            Application.SystemServices.AudioManager.PlaySound("snapshot");
            // Closed without animation before the capture. Unity takes the screenshot at the end
            // of the frame, so the HUD is already hidden in it.
            Window.Close(false);
            // Saved as screenshot.png, the same name ShareSnapshotCanvasScript attaches to email.
            UnityEngine.Application.CaptureScreenshot("screenshot.png");
            // After half a second both windows open: the HUD again without animation, and the
            // share window with default arguments.
            Utility.Wait(0.5f, () => {
                Window.Open(false);
                Application.SystemServices.SceneResources.UIManager.ShareSnapshotCanvas.GetWindow().Open();

            });
        }
    }
}
