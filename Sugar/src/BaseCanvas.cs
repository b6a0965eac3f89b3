/*
 * Sets up a screen-space UI canvas that renders through the shared UI camera and is sized for the
 * current screen. A subclass factory calls the static Initialize on a new instance. Initialize
 * attaches the camera, applies the sorting layer, makes sure a CanvasScaler exists, applies the
 * screen-based scale and then initialises the Window. DetermineScale is public and static, so
 * other code can size itself to the same scale.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Sugar
{
	namespace UI
	{
		public class BaseCanvas : MonoBehaviour, ICanvas
		{
			public const int DEFAULT_SCREEN_WIDTH = 960;
			public const int DEFAULT_SCREEN_HEIGHT = 640;

			public WindowScript Window;
			public Canvas canvas;

			public CanvasScaler canvasScaler;
			public float CanvasScale { 
				get;
				protected set;
			}	

			/// <summary>
			/// The order matters: canvasScaler must be assigned before SetCanvasScale writes its
			/// scaleFactor, and the Window is initialised only after the canvas has been placed and
			/// scaled.
			/// </summary>
			protected static void Initialize(BaseCanvas baseCanvas, string layer, int sortingOrder)
			{
				Camera cam = Application.SystemServices.SceneResources.UICamera;
				baseCanvas.canvas.renderMode = RenderMode.ScreenSpaceCamera;
				baseCanvas.canvas.worldCamera = cam;
				baseCanvas.SetLayer(layer, sortingOrder);

				CanvasScaler canvasScaler = baseCanvas.GetComponent<CanvasScaler>();
				if (canvasScaler == null)
				{
					canvasScaler = baseCanvas.gameObject.AddComponent<CanvasScaler>();
					canvasScaler.uiScaleMode = CanvasScaler.ScaleMode.ConstantPixelSize;
				}
				baseCanvas.canvasScaler = canvasScaler;

				baseCanvas.SetCanvasScale();

				baseCanvas.Window.Init();
			}

			public void SetLayer(string layer, int sortingOrder)
			{
				Camera cam = Application.SystemServices.SceneResources.UICamera;
				this.canvas.sortingLayerName = layer;
				this.canvas.sortingOrder = sortingOrder;
				// Larger sorting orders move the plane closer to the camera; with farClipPlane
				// 1000 and order 10 the distance is 990.
				this.canvas.planeDistance = cam.farClipPlane - sortingOrder;
			}

			public virtual void ClearHandlers() { }
				
			public GameObject GetGameObject() 
			{
				return this.gameObject;
			}

			public IWindow GetWindow() 
			{
				return this.Window;
			}

			/// <summary>
			/// The first tier whose width and height minimums both hold wins, and the 1.5 tier
			/// compares height against the 960 value. For 1334x750, the 2.0 and 1.5 tiers fail, but
			/// the screen is at least 960x640, so the scale is 1.0.
			/// </summary>
			public static float DetermineScale() {
				int width = Screen.width;
				int height = Screen.height;

				// From largest to smallest
				float scale;
				if (width >= 1920 && height >= 1280)
				{
					scale = 2.0f;
				}
				else if (width >= 1440 && height >= BaseCanvas.DEFAULT_SCREEN_WIDTH)
				{
					scale = 1.5f;
				}
				else if (width >= BaseCanvas.DEFAULT_SCREEN_WIDTH && height >= BaseCanvas.DEFAULT_SCREEN_HEIGHT)
				{
					scale = 1.0f;
				}
				else if (width >= 720 && height >= 480)
				{
					scale = 0.75f;
				}
				else
				{
					scale = 0.5f;
				}
				return scale;
			}

			private void SetCanvasScale() {
				float canvasScale = BaseCanvas.DetermineScale();
				this.CanvasScale = canvasScale;
				this.canvasScaler.scaleFactor = canvasScale;
				
				// At screen height 640 and scale 1.0, the canvas transform is scaled by 1/320 on
				// every axis.
				float canvasWorldScale = canvasScale / (Screen.height / 2f);
				this.transform.localScale = new Vector3(canvasWorldScale, canvasWorldScale, canvasWorldScale);
			}
		}
	}
}
