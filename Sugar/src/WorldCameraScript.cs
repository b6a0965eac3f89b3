using DG.Tweening;
using Sugar.Commands;
using UnityEngine;
using UnityEngine.EventSystems;

namespace Sugar
{
    /// <summary>
    /// The world camera: an orthographic camera looking down 30 degrees from a rig (Root) whose position is
    /// the point looked at and whose yaw is the orientation in quarter turns. Zoom scales the view size.
    /// </summary>
    public class WorldCameraScript : MonoBehaviour, ICamera
    {
        public const float MinZoom = 0.5f;
        public const float MaxZoom = 3f;
        private const float BaseSize = 4f;
        private const float Distance = 100f;
        private const float Pitch = 30f;
        private const float DefaultPanDuration = 1f;
        private const float DefaultZoomDuration = 0.5f;

        private Camera unityCamera;
        private PhysicsRaycaster raycaster;
        private ICommand orientationChangedCommand;
        private float zoom = 1f;

        public GameObject UnityGameObject { get { return gameObject; } }

        public GameObject Root
        {
            get
            {
                if (transform.parent == null)
                {
                    var root = new GameObject("WorldCameraRoot");
                    root.transform.eulerAngles = new Vector3(0, -45, 0);
                    transform.SetParent(root.transform, false);
                    transform.localRotation = Quaternion.Euler(Pitch, 0, 0);
                    transform.localPosition = transform.localRotation * new Vector3(0, 0, -Distance);
                }
                return transform.parent.gameObject;
            }
        }

        public Camera Camera
        {
            get
            {
                if (unityCamera == null)
                {
                    unityCamera = GetComponent<Camera>() ?? gameObject.AddComponent<Camera>();
                    unityCamera.orthographic = true;
                    unityCamera.orthographicSize = BaseSize * zoom;
                }
                return unityCamera;
            }
        }

        public PhysicsRaycaster Raycaster
        {
            get { return raycaster ?? (raycaster = GetComponent<TransparencyRaycaster>() ?? gameObject.AddComponent<TransparencyRaycaster>()); }
        }

        public ICommand OrientationChangedCommand
        {
            get { return orientationChangedCommand ?? (orientationChangedCommand = new Command(this)); }
        }

        public Vector3 Position
        {
            get { return Root.transform.position; }
            set { Root.transform.position = value; }
        }

        /// <summary>
        /// Quarter turns of the rig, 0 to 3 (the rig's yaw is 45 degrees less, the view the items' facings are drawn for).
        /// </summary>
        public int Orientation
        {
            get { return ((Mathf.RoundToInt((Root.transform.eulerAngles.y + 45f) / 90f) % 4) + 4) % 4; }
            set
            {
                Root.transform.eulerAngles = new Vector3(0, (((value % 4) + 4) % 4) * 90f - 45f, 0);
                OrientationChangedCommand.Execute();
            }
        }

        public float Zoom
        {
            get { return zoom; }
            set
            {
                zoom = Mathf.Clamp(value, MinZoom, MaxZoom);
                Camera.orthographicSize = BaseSize * zoom;
            }
        }

        public float ZoomRatio { get { return zoom / MaxZoom; } }

        private void Awake()
        {
            Root.name = "WorldCameraRoot";
            Camera.orthographicSize = BaseSize * zoom;
            // The ceiling and the rooms' space boxes are colliders for placement only: not drawn, not touched.
            Camera.cullingMask = ~LayerMask.GetMask("Ceiling", "Space");
            Raycaster.eventMask = Camera.cullingMask;
        }

        public void RotateRoot(float degrees)
        {
            Root.transform.Rotate(0, degrees, 0, Space.World);
            OrientationChangedCommand.Execute();
        }

        public void Translate(Vector3 delta, Space space)
        {
            Root.transform.Translate(delta, space);
        }

        /// <summary>
        /// The world move along a plane (through the looked-at point, with the given normal) that follows a
        /// screen move of screenDelta pixels.
        /// </summary>
        public Vector3 ScreenDeltaToWorldDelta(Vector2 screenDelta, Vector3 movementNormal)
        {
            float unitsPerPixel = 2f * Camera.orthographicSize / Mathf.Max(1, Camera.pixelHeight);
            Vector3 delta = (transform.right * screenDelta.x + transform.up * screenDelta.y) * unitsPerPixel;
            Vector3 forward = transform.forward;
            float along = Vector3.Dot(forward, movementNormal);
            if (Mathf.Abs(along) < 0.0001f)
            {
                return delta;
            }
            return delta - forward * (Vector3.Dot(delta, movementNormal) / along);
        }

        public Vector3 WorldToScreenPoint(Vector3 worldPoint)
        {
            return Camera.WorldToScreenPoint(worldPoint);
        }

        public Tween PanTo(Vector3 location)
        {
            return PanTo(location, DefaultPanDuration);
        }

        public Tween PanTo(Vector3 location, float duration)
        {
            return PanTo(location, duration, Ease.InOutSine);
        }

        /// <summary>
        /// The duration is in seconds.
        /// </summary>
        public Tween PanTo(Vector3 location, float duration, Ease easeType)
        {
            return DOTween.To(() => Position, v => Position = v, location, duration).SetEase(easeType);
        }

        public Tween PanTo(Vector3 location, float duration, Ease easeType, float zoom, Ease zoomEase)
        {
            return DOTween.Sequence()
                .Insert(0, PanTo(location, duration, easeType))
                .Insert(0, DOTween.To(() => Zoom, z => Zoom = z, zoom, duration).SetEase(zoomEase));
        }

        /// <summary>
        /// The zoom reaches zoom * zoomOvershoot at zoomMidpoint (a fraction of the pan's time) and settles on
        /// zoom at the end.
        /// </summary>
        public Tween PanTo(Vector3 location, float duration, Ease easeType, float zoom, float zoomOvershoot, float zoomMidpoint)
        {
            float peak = duration * Mathf.Clamp01(zoomMidpoint);
            return DOTween.Sequence()
                .Insert(0, PanTo(location, duration, easeType))
                .Insert(0, DOTween.To(() => Zoom, z => Zoom = z, zoom * zoomOvershoot, peak).SetEase(Ease.OutSine))
                .Insert(peak, DOTween.To(() => Zoom, z => Zoom = z, zoom, duration - peak).SetEase(Ease.InOutSine));
        }

        public Tween ZoomOut(float zoom)
        {
            return ZoomOut(zoom, DefaultZoomDuration);
        }

        public Tween ZoomOut(float zoom, float duration)
        {
            return ZoomOut(zoom, duration, Ease.InOutQuad);
        }

        /// <summary>
        /// The duration is in seconds.
        /// </summary>
        public Tween ZoomOut(float zoom, float duration, Ease easeType)
        {
            return DOTween.To(() => Zoom, v => Zoom = v, zoom, duration).SetEase(easeType);
        }
    }
}
