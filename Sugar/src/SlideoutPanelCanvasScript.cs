/*
 * Drives a slide-out HUD panel whose open state lives in the Animator's isOpen flag, along with
 * buttons for walls, camera rotation and camera mode. Opening the panel first syncs the walls
 * toggle with the global wall state, and the walls toggle then requests the matching wall state
 * through the window. The camera button can be greyed out with a material and made
 * non-interactive, or restored.
 */
using Sugar.AbstractObjects;
using Sugar.UI;
using UnityEngine;
using UnityEngine.UI;

namespace Sugar
{
    public class SlideoutPanelCanvasScript : BaseCanvas
    {
        public UIToggleButton WallsButton;
        public Button CameraButton;
        public Animator SlideoutPanelAnimator;
        public Material GrayscaleMaterial;

        void Awake()
        {
            // Starts closed, so the first press of the slide button opens it.
            SlideoutPanelAnimator.SetBool("isOpen", false);
        }

        public static SlideoutPanelCanvasScript Create(string layer, int sortingOrder)
        {
            var gameObject = (GameObject)Instantiate(Resources.Load("UI/SlideoutPanel/Prefabs/SlideoutPanelCanvas"));
            var script = gameObject.GetComponent<SlideoutPanelCanvasScript>();
            Initialize(script, layer, sortingOrder);
            return script;
        }

        public void OpenPanel()
        {
            SlideoutPanelAnimator.SetBool("isOpen", true);
        }

        public void ClosePanel()
        {
            SlideoutPanelAnimator.SetBool("isOpen", false);
        }

        public void OnSlidePanelPressed()
        {
            // Down shows the toggle on and Up shows it off; any other wall state is forced to Down
            // first, so the toggle ends up on.
            switch (Application.SystemServices.GlobalData.WallState.Current)
            {
                case "Down":
                    WallsButton.SetState(true, true);
                    break;
                case "Up":
                    WallsButton.SetState(false, true);
                    break;
                default:
                    Application.SystemServices.GlobalData.WallState.Set("Down");
                    WallsButton.SetState("Down" == Application.SystemServices.GlobalData.WallState.Current, true);
                    break;
            }
            // Toggles by inverting the current flag, so the same handler both opens and closes the
            // panel.
            SlideoutPanelAnimator.SetBool("isOpen", !SlideoutPanelAnimator.GetBool("isOpen"));
        }

        public void OnWallsPressed(UIToggleButton toggleButton)
        {
            Application.SystemServices.AudioManager.PlaySound("walls", false, false, false, null);

            // A toggle that is on maps to walls Down, the same mapping used when the panel is
            // opened.
            if (toggleButton.State)
            {
                Window.NextState(typeof(Enums.WallStates), "Down");
            }
            else
            {
                Window.NextState(typeof(Enums.WallStates), "Up");
            }
        }

        public void OnRotatePressed()
        {
            Application.SystemServices.AudioManager.PlaySound("rotatecam", false, false, false, null);
            var worldCamera = Application.SystemServices.SceneResources.WorldCamera;
            // Each press turns the camera root by 90 degrees, and the new orientation is then
            // passed to the system manager.
            worldCamera.RotateRoot(90);
            Application.SystemServices.SystemManager.SetCameraOrientation(worldCamera.Orientation);
        }

        public void OnCameraPressed()
        {
            Application.SystemServices.GlobalData.GameSubState.Set("NotSet");
            Application.SystemServices.GlobalData.GameState.Set("Camera");
        }

        public void EnableCameraButton()
        {
            CameraButton.image.material = null;
            CameraButton.interactable = true;
        }

        public void DisableCameraButton()
        {
            CameraButton.image.material = GrayscaleMaterial;
            CameraButton.interactable = false;
        }
    }
}
