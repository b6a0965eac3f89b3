using System.Linq;
using Sugar.Common;
using Sugar.UI;
using UnityEngine;
using UnityEngine.EventSystems;

namespace Sugar
{
    /// <summary>
    /// The scene's cameras, input and UI: the UI camera and event system, the world camera, the input
    /// manager, and the UIManager over the UI camera. The world camera's state is kept in CameraRuntime.
    /// </summary>
    public class SceneResources : ISceneResources
    {
        public UIManager UIManager { get; private set; }
        public IInputManagerScript InputManagerScript { get; private set; }
        public ICamera WorldCamera { get; private set; }
        public Camera UICamera { get; set; }

        public SceneResources()
        {
            UICamera = SystemServicesScript.CreateSceneObject<Camera>("UICamera");
            SystemServicesScript.CreateSceneObject<EventSystem>("EventSystem");
            WorldCamera = SystemServicesScript.CreateSceneObject<WorldCameraScript>("WorldCamera");
            InputManagerScript = Common.InputManagerScript.Create(WorldCamera.Camera);
            UIManager = new UIManager(UICamera);
        }

        public void LoadCamera()
        {
            var cameraRuntime = FindCameraRuntime();
            if (cameraRuntime != null)
            {
                WorldCamera.Orientation = cameraRuntime.Orientation;
                WorldCamera.Position = new Vector3(cameraRuntime.X, cameraRuntime.Y, cameraRuntime.Z);
                WorldCamera.Zoom = cameraRuntime.Zoom;
            }
        }

        public void SaveCamera()
        {
            var cameraRuntime = FindCameraRuntime() ?? new CameraRuntime();
            var position = WorldCamera.Position;
            cameraRuntime.Orientation = WorldCamera.Orientation;
            cameraRuntime.X = position.x;
            cameraRuntime.Y = position.y;
            cameraRuntime.Z = position.z;
            cameraRuntime.Zoom = WorldCamera.Zoom;
            Application.SystemServices.SystemManager.GameDataManager.Save(cameraRuntime);
        }

        private static CameraRuntime FindCameraRuntime()
        {
            return Application.SystemServices.SystemManager.GameDataManager.FindAll<CameraRuntime>().FirstOrDefault();
        }
    }
}
