/*
 * Moves the world camera from pointer input and works out which object a world ray really hits.
 * Drags pan the camera and record recent velocities. Each frame, Update keeps a fling moving after
 * release, reads pinch zoom on Android and iPhone, and scrolls the view when a dragged object
 * nears a screen edge. A zoom below 1 is tweened back to 1, and a snapping flag blocks further
 * zoom changes until that tween ends. For picking, WorldRayCast sorts physics hits nearest first
 * and renders sprite hits into a 16-pixel texture through a hidden child camera, each sprite
 * colored by its list index, so transparent pixels let the ray fall through to what lies behind.
 * Create must run first, because it builds the shared textures, material, sample points and click
 * camera that the static picking methods use.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using DG.Tweening;
using Sugar.UI;
using Sugar.WorldObjects.Items;

namespace Sugar.Common
{
	/// <summary>
	/// Create attaches this component to the same object as the click-test camera, which is why
	/// OnPostRender runs when that camera renders.
	/// </summary>
	public class InputManagerScript : MonoBehaviour, IInputManagerScript, IPointerDownHandler, IPointerUpHandler
	{
		/// <summary>
		/// Both drag terms are negative by default, so the force in ApplyDragVelocity opposes the
		/// fling.
		/// </summary>
		public float linearDrag = -1f;
		public float nonlinearDrag = -6f;
		/// <summary>
		/// Number of recent velocity samples kept; UpdateVelocity uses the smallest of them, not
		/// their mean.
		/// </summary>
		public int velocityAveragingCount = 4;
		public float scrollWeight = 1f;

		/// <summary>
		/// Oldest sample at the front; trimmed to velocityAveragingCount entries before each
		/// append.
		/// </summary>
		private readonly LinkedList<Vector3> velocityList = new LinkedList<Vector3>();

		private const float orthoZoomSpeed = 0.01f;
		/// <summary>
		/// Zoom values below this are tweened back up to it over snapBackDuration seconds.
		/// </summary>
		private const float snapBackZoomLevel = 1f;
		private const float snapBackDuration = 0.5f;
		private bool activelyDragging;
		private bool dragVelocityEnabled;
		private Vector3 dragVelocity;
		/// <summary>
		/// Counts Update frames since the last HandleDrag while the pointer is down.
		/// </summary>
		private int framesWithoutDrag;
		/// <summary>
		/// Set once a scroll or pinch has changed zoom; TouchZoom uses it to tell whether a pinch
		/// has just begun.
		/// </summary>
		private bool zoomed;
		/// <summary>
		/// True while the snap-back tween runs; HandleScroll and SetZoom do nothing meanwhile.
		/// </summary>
		private bool snapping;
		/// <summary>
		/// Edge-scroll thresholds in screen pixels, set by Create to 10% and 90% of the screen size
		/// at that moment.
		/// </summary>
		private float leftBorder;
		private float topBorder;
		private float rightBorder;
		private float bottomBorder;
		private float startingTouchZoomFactor = 1f;

		public RaycastHit LastHit { get; set; }
		public Vector3 LastTouchPosition { get; set; }
		public Vector3 LastDragPosition { get; set; }

		public GameObject DraggingObject { get; set; }

		private void Update()
		{
			if (!IsTutorialRunning())
			{
				// Pinch zoom is read from touches only on these two platforms.
				if (UnityEngine.Application.platform == UnityEngine.RuntimePlatform.Android || UnityEngine.Application.platform == UnityEngine.RuntimePlatform.IPhonePlayer)
				{
					TouchZoom();
				}

				if (DraggingObject != null)
				{
					HandleObjectDragging();
				}

				// While the pointer is down, three frames without a drag event add a zero sample,
				// so holding still before release leaves no fling.
				if (activelyDragging)
				{
					framesWithoutDrag++;
					if (framesWithoutDrag >= 3)
					{
						UpdateVelocity(Vector3.zero);
					}
				}

				if (dragVelocityEnabled)
				{
					ApplyDragVelocity();
				}
			}
		}

		/// <summary>
		/// Scrolls the camera while an object is dragged near a screen edge, then tells the object
		/// how far the view moved on screen so it can move with it.
		/// </summary>
		private void HandleObjectDragging()
		{
			var lastDrag = LastDragPosition;
			float xHorizontalOverlap = 0;
			float yHorizontalOverlap = 0;

			if (lastDrag.x < leftBorder)
			{
				// Example: with leftBorder 100, x 40 gives 0.6 and x -50 is capped at 1.
				xHorizontalOverlap = MinRatio(lastDrag.x, leftBorder);
			}
			else if (lastDrag.x > Screen.width * .9f)
			{
				// Example: with rightBorder 900 on a 1000-pixel screen, x 950 gives 0.5.
				xHorizontalOverlap = MaxRatio(lastDrag.x, rightBorder, Screen.width);
			}

			if (lastDrag.y < Screen.height * .1f)
			{
				yHorizontalOverlap = MinRatio(lastDrag.y, bottomBorder);
			}
			else if (lastDrag.y > Screen.height * .9f)
			{
				yHorizontalOverlap = MaxRatio(lastDrag.y, topBorder, Screen.height);
			}

			// The larger axis overlap sets the speed; the direction comes from the pointer's
			// offset from the screen centre.
			var horizontalOverlap = Mathf.Max(xHorizontalOverlap, yHorizontalOverlap);

			if (horizontalOverlap > 0)
			{
				var worldCamera = Application.SystemServices.SceneResources.WorldCamera;
				var dragCameraSpeed = 2;
				// Screen y goes into the z slot, so the direction lies in the camera's local x-z
				// plane for the Space.Self translate below.
				var horizontalDragDirection = new Vector3(lastDrag.x, 0, lastDrag.y) - new Vector3(Screen.width / 2f, 0, Screen.height / 2f);
				horizontalDragDirection = horizontalDragDirection.normalized * horizontalOverlap; horizontalDragDirection.z *= 1.5f; //I'm stretching the map in z on purpose because the overworld is square for some reason.
				var offset = dragCameraSpeed * Time.deltaTime * worldCamera.Zoom * horizontalDragDirection;

				// The camera transform is read before and after the move, and the actual world
				// displacement is what gets reported.
				var old = Application.SystemServices.SceneResources.WorldCamera.UnityGameObject.transform.position;
				Application.SystemServices.SceneResources.WorldCamera.Translate(offset, Space.Self);

				var current = Application.SystemServices.SceneResources.WorldCamera.UnityGameObject.transform.position;
				var worldDelta = current - old;
				// Projecting the delta and the origin, then subtracting, turns a world
				// displacement into a screen displacement.
				Vector2 screenDelta = worldCamera.WorldToScreenPoint(worldDelta) - worldCamera.WorldToScreenPoint(Vector3.zero);
				// SendMessage calls HandleDrag on the dragged object's components with this screen
				// delta.
				DraggingObject.SendMessage("HandleDrag", screenDelta);
			}
		}

		/// <summary>
		/// Fraction of the way from the border to the screen edge at 0, capped at 1.
		/// </summary>
		private float MinRatio(float component, float border)
		{
			var diff = border - component;
			var ratio = diff / border;
			return Math.Min(ratio, 1);
		}

		/// <summary>
		/// The same measure toward the far edge at max, capped at 1.
		/// </summary>
		public float MaxRatio(float component, float border, float max)
		{
			var diff = component - border;
			var max_diff = max - border;
			var ratio = diff / max_diff;
			return Math.Min(ratio, 1);
		}

		public void OnPointerDown(PointerEventData eventData)
		{
			HandlePress(true);
		}

		public void OnPointerUp(PointerEventData eventData)
		{
			HandlePress(false);
		}

		public void HandlePress(bool isDown)
		{
			if (isDown)
			{
				// A new press cancels any fling and starts a fresh velocity history.
				activelyDragging = true;
				dragVelocityEnabled = false;

				framesWithoutDrag = 0;

				velocityList.Clear();
				dragVelocity = Vector3.zero;
			}
			else
			{
				activelyDragging = false;
				// On release the camera keeps moving at the last dragVelocity until
				// ApplyDragVelocity lets it die out.
				dragVelocityEnabled = true;
			}
		}

		public void HandleDrag(Vector2 delta)
		{
			if (!IsTutorialRunning())
			{
				// The screen delta is negated and converted with Vector3.up, so the camera moves
				// opposite to the pointer.
				var movement = Application.SystemServices.SceneResources.WorldCamera.ScreenDeltaToWorldDelta(-1f * delta, Vector3.up);

				UpdateVelocity(movement);

				Application.SystemServices.SceneResources.WorldCamera.Translate(movement, Space.World);

				// Resets the idle count so Update does not add a zero sample in the middle of a
				// drag.
				framesWithoutDrag = 0;
			}
		}

		public void HandleScroll(PointerEventData data)
		{
			if (!IsTutorialRunning())
			{
				// A wheel delta of (0, 1) becomes 0.2, which lowers Zoom by 0.2 times
				// scrollWeight.
				var delta = data.scrollDelta.x + data.scrollDelta.y;
				delta *= 0.2f;
				HandleScroll(delta);
			}
		}

		private void HandleScroll(float delta)
		{
			if (!snapping)
			{
				zoomed = true;

				var worldCamera = Application.SystemServices.SceneResources.WorldCamera;
				worldCamera.Zoom -= delta * scrollWeight;

				// On desktop a zoom below 1 snaps back at once; on mobile TouchZoom waits until
				// every finger has lifted.
				if (UnityEngine.Application.platform != UnityEngine.RuntimePlatform.Android && UnityEngine.Application.platform != UnityEngine.RuntimePlatform.IPhonePlayer)
				{
					ActivateZoomSnap();
				}
			}
		}

		/// <summary>
		/// Sets an absolute zoom for pinches, with the same snapping guard and desktop snap as
		/// HandleScroll.
		/// </summary>
		private void SetZoom(float zoom)
		{
			if (!snapping)
			{
				zoomed = true;

				var worldCamera = Application.SystemServices.SceneResources.WorldCamera;
				worldCamera.Zoom = zoom;

				if (UnityEngine.Application.platform != UnityEngine.RuntimePlatform.Android && UnityEngine.Application.platform != UnityEngine.RuntimePlatform.IPhonePlayer)
				{
					ActivateZoomSnap();
				}
			}
		}

		private void OnPostRender()
		{
			// Only the explicit Render call in TestRenderedObjectsForTransparency sets this flag.
			// Because the camera's culling mask is 0, only the meshes drawn here land on the
			// white-cleared target.
			if (handleCameraRender)
			{
				//actually render all models to texture form so we can test transparency
				clickTestCamera.targetTexture = clickRenderTexture;
				clickTestCamera.cullingMask = 0;
				clickTestCamera.hdr = false;

				// Drawn from the farthest entry to the nearest so nearer sprites end up on top.
				for (var index = rendered2DTestList.Count - 1; index >= 0; index--)
				{
					var item = rendered2DTestList[index];
					// Index times 64 becomes the fill color, so index 0 is black and index 2 is
					// 128 in red; TestClickTexture divides by the same step to get the index back.
					var currentColor = (uint)(index * CLICK_COLOR_STEP);
					var go = item.RenderedObj.CurrentDirection.UnityGameObject;

					//need to position the render object to that point
					var to = clickTestCamera.transform.TransformPoint(new Vector3(0, 0, 100)) - item.Hit.point;

					var trans = Matrix4x4.identity;
					trans.SetColumn(3, new Vector4(to.x, to.y, to.z, 1));

					var matrix = trans * go.transform.localToWorldMatrix;

					//sprite might need to be its own object in the future so this is less silly... sprite->atlas
					var atlas = item.RenderedObj.CurrentDirection.CurrentSprite.AtlasTex;

					var col = IntToColor(currentColor);

					clickTestMat.mainTexture = atlas.SourceTexture;
					clickTestMat.SetFloat("_r", col.r);
					clickTestMat.SetFloat("_g", col.g);
					clickTestMat.SetFloat("_b", col.b);
					clickTestMat.SetFloat("_MinU", atlas.MinUV.x);
					clickTestMat.SetFloat("_MinV", atlas.MinUV.y);
					clickTestMat.SetFloat("_MaxU", atlas.MaxUV.x);
					clickTestMat.SetFloat("_MaxV", atlas.MaxUV.y);

					// SetPass must come before DrawMeshNow so the draw uses the values just set on
					// the material.
					clickTestMat.SetPass(0);

					Graphics.DrawMeshNow(go.GetComponent<MeshFilter>().mesh, matrix);
				}

				// Copies the 16x16 result into clickTestTexture so TestClickTexture can read it
				// with GetPixel.
				clickTestTexture.ReadPixels(new Rect(0, 0, CLICK_TEST_TEXTURE_SIZE, CLICK_TEST_TEXTURE_SIZE), 0, 0, false);
			}
		}

		/// <summary>
		/// Pairs a physics hit with the sprite object it struck; one entry of rendered2DTestList.
		/// </summary>
		private class RenderedObject2DHitTest
		{
			public RaycastHit Hit;
			public IRenderedObject2D RenderedObj;

			public RenderedObject2DHitTest(RaycastHit hit, IRenderedObject2D renderedObj)
			{
				Hit = hit;
				RenderedObj = renderedObj;
			}
		}

		//THE ORDER OF THESE MUST BE IN DEPTH ORDER. the rendered code works like this: texture goes A->B->C->. 
		//If before depth sorting, the A model covered the B model when seen from the top, 
		//the B model would be on a render on the higher up layer than the A model and we would see B instead of A. 
		//We need the textures to be layered in the correct depth order from the perspective of the camera which
		//is directly underneath the scene without rotation. This means that the start of the list, the nearest,
		//is drawn last, on top.
		private static List<RenderedObject2DHitTest> rendered2DTestList = new List<RenderedObject2DHitTest>();
		/// <summary>
		/// True only during the explicit Render call, so ordinary renders of this camera draw
		/// nothing extra.
		/// </summary>
		private static bool handleCameraRender = false;

		public System.Nullable<RaycastHit> TransparencyRaycast(Ray ray, float distance, int mask)
		{
			return WorldRayCast(ray, distance, mask);
		}

		/// <summary>
		/// Returns the nearest hit that is not a transparent sprite pixel, or null. Example: with
		/// sprite A at 2, sprite B at 5 and ground at 10, if the pixels under the ray are clear on
		/// both sprites, the ground hit is returned.
		/// </summary>
		public static System.Nullable<RaycastHit> WorldRayCast(Ray ray, float distance, int mask)
		{
			System.Nullable<RaycastHit> raycastHit = null;

			var raycastHits = Physics.RaycastAll(ray, distance, mask);

			if (raycastHits.Length > 0)
			{
				//This is kind of a broken mess. Unity's raycast function doesn't declare any kind of order on objects being hit.
				//So this loop here is testing what cubes are in the way of the raycast, and then since we are rendering textures,
				//we know that if something is covering the cube, that means the render form would be drawn last. (Because things
				//near the top of the screen are in the distance. So the last rendered thing would be the thing closest to the top
				//of the screen. Since cubes can be drawn on top of other cubes, it gets even more complicated. All of this means
				//that all this code might have bad ordering in a case where buildings are stacked cubes. It does work for 
				//trucks and background and ground.

				//This should still work as far as transparency goes because the "things in the way" are checked first, and that's
				//all we want really.

				var hitList = raycastHits.ToList();
				hitList.Sort((x, y) => x.distance.CompareTo(y.distance));

				// Cleared before and after, so entries from an earlier ray never carry over.
				rendered2DTestList.Clear();

				var data = Application.SystemServices.GlobalData;
				var designMode = data.GameState.Current == "Design";
				var previewMode = data.GameSubState.Current == "Preview";
				var selectedItem = data.SelectedItem;

				for (var i = 0; i < hitList.Count; i++)
				{
					// Marks the final hit, so sprites collected at the far end are still tested.
					var last = i >= hitList.Count - 1;
					var candidate = hitList[i];

					raycastHit = TestHit(candidate, designMode, previewMode, selectedItem, last);

					if (raycastHit != null)
					{
						break;
					}
				}

				rendered2DTestList.Clear();
			}

			return raycastHit;
		}

		/// <summary>
		/// Adds a sprite hit to the batch. A non-sprite collider or the last hit triggers a pixel
		/// test of the batch, and the candidate itself is returned only if no sprite pixel covers
		/// the ray.
		/// </summary>
		public static System.Nullable<RaycastHit> TestHit(RaycastHit candidate, bool designMode, bool previewMode, object selectedItem, bool last)
		{
			System.Nullable<RaycastHit> raycastHit = null;

			var rendered2DCandidate = candidate.collider.GetComponent<RenderedObject2DScript>();
			if (rendered2DCandidate != null)
			{
				var test = true;

				// In the Preview substate of Design, only the sprite whose Controller is the
				// selected item is collected; other sprites are neither tested nor treated as
				// blockers.
				if (designMode && previewMode)
				{
					if (selectedItem != rendered2DCandidate.Controller)
					{
						test = false;
					}
				}

				// Sprites without a direction, sprite or atlas cannot be drawn for the pixel test,
				// so they are skipped.
				if (test && rendered2DCandidate != null && rendered2DCandidate.CurrentDirection != null && rendered2DCandidate.CurrentDirection.CurrentSprite != null && rendered2DCandidate.CurrentDirection.CurrentSprite.AtlasTex != null)
				{
					rendered2DTestList.Add(new RenderedObject2DHitTest(candidate, rendered2DCandidate));
				}
			}

			if (rendered2DCandidate == null || last)
			{
				RaycastHit hit;
				if (TestRenderedObjectsForTransparency(rendered2DTestList, out hit))
				{
					raycastHit = hit;
				}
				else if (rendered2DCandidate == null && candidate.transform.gameObject.layer != LayerMask.NameToLayer("Ignore Raycast"))
				{
					raycastHit = candidate;
				}
			}

			return raycastHit;
		}

		/// <summary>
		/// An empty list returns false without rendering.
		/// </summary>
		private static bool TestRenderedObjectsForTransparency(List<RenderedObject2DHitTest> hitList, out RaycastHit hit)
		{
			if (hitList.Count < 1)
			{
				hit = default(RaycastHit);
				return false;
			}

			clickRenderTexture.DiscardContents();

			//render the texture to texture so we can read it back
			clickTestCamera.enabled = true;
			// orthographicSize is half the view height; with Zoom 2 it is 1/16, so the 16 pixels
			// span 0.125 world units.
			clickTestCamera.orthographicSize = 1f / CLICK_TEST_TEXTURE_SIZE * Application.SystemServices.SceneResources.WorldCamera.Zoom / 2f;
			handleCameraRender = true;
			// Render runs synchronously and triggers OnPostRender, which draws the candidates and
			// reads the pixels back.
			clickTestCamera.Render();
			handleCameraRender = false;
			// The camera stays disabled otherwise, so it does not render every frame.
			clickTestCamera.enabled = false;

			return TestClickTexture(hitList, out hit);
		}

		/// <summary>
		/// Keeps the smallest index found across the 13 sample points, which is the nearest sprite
		/// drawn there. The white background decodes to 16777215 / 64, which rounds to 262144 and
		/// fails the range check for any shorter list.
		/// </summary>
		private static bool TestClickTexture(List<RenderedObject2DHitTest> hitList, out RaycastHit hit)
		{
			var closest = hitList.Count;
			for (var i = 0; i < testCircle.GetLength(0); i++)
			{
				var pixel = clickTestTexture.GetPixel(testCircle[i, 0], testCircle[i, 1]);
				var number = ColorToInt(pixel);
				// Rounding absorbs small color errors; a pixel read as 130 still maps to index 2.
				var index = Mathf.RoundToInt((float)number / CLICK_COLOR_STEP);

				if (index < closest)
				{
					closest = index;

					if (closest == 0)
					{
						break;
					}
				}
			}

			if (closest < hitList.Count && closest >= 0)
			{
				hit = hitList[closest].Hit;
				return true;
			}
			else
			{
				hit = default(RaycastHit);
				return false;
			}
		}

		private const int PIXEL_TEST_RADIUS = 7;
		private const int CLICK_TEST_TEXTURE_SIZE = 16;
		private const int CLICK_COLOR_STEP = 64;
		public static Texture2D clickTestTexture;
		public static RenderTexture clickRenderTexture;
		private static int[,] testCircle;
		private static Camera clickTestCamera;
		private static Material clickTestMat;

		/// <summary>
		/// Builds 12 points on a radius-7 circle around pixel (8, 8), with the centre as the last
		/// row; point 0 is (15, 8) and point 3 is (8, 15).
		/// </summary>
		private static int[,] GenerateTestCircle()
		{
			var xOrigin = Mathf.RoundToInt(CLICK_TEST_TEXTURE_SIZE / 2f);
			var yOrigin = Mathf.RoundToInt(CLICK_TEST_TEXTURE_SIZE / 2f);
			var pointCount = 12;

			var result = new int[pointCount + 1, 2];

			//center
			result[pointCount, 0] = xOrigin;
			result[pointCount, 1] = yOrigin;

			var inc = (2f * Mathf.PI) / pointCount;

			for (var i = 0; i < pointCount; i++)
			{
				result[i, 0] = Mathf.RoundToInt(xOrigin + (PIXEL_TEST_RADIUS * Mathf.Cos(inc * i)));
				result[i, 1] = Mathf.RoundToInt(yOrigin + (PIXEL_TEST_RADIUS * Mathf.Sin(inc * i)));
			}

			return result;
		}

		/// <summary>
		/// On a little-endian platform the lowest byte goes to red, so 256 gives (0, 1, 0), and
		/// ColorToInt reverses the mapping.
		/// </summary>
		private static Color IntToColor(uint i)
		{
			var bytes = BitConverter.GetBytes(i);

			if (BitConverter.IsLittleEndian)
			{
				return new Color32(bytes[0], bytes[1], bytes[2], 255);
			}
			else
			{
				return new Color32(bytes[2], bytes[1], bytes[0], 255);
			}
		}

		private static uint ColorToInt(Color color)
		{
			// The conversion to Color32 rounds each channel back to a byte; the top byte is 0, so
			// results stay within 24 bits.
			var color32 = (Color32)color;

			var bytes = new byte[4] { 0, 0, 0, 0 };

			if (BitConverter.IsLittleEndian)
			{
				bytes[0] = color32.r;
				bytes[1] = color32.g;
				bytes[2] = color32.b;
				bytes[3] = 0;
			}
			else
			{
				bytes[3] = color32.r;
				bytes[2] = color32.g;
				bytes[1] = color32.b;
				bytes[0] = 0;
			}

			return BitConverter.ToUInt32(bytes, 0);
		}

		public static InputManagerScript Create(Camera worldCamera)
		{
			if (clickTestTexture == null)
			{
				clickTestTexture = new Texture2D(CLICK_TEST_TEXTURE_SIZE, CLICK_TEST_TEXTURE_SIZE, TextureFormat.RGB24, false, false);
			}

			if (clickRenderTexture == null)
			{
				clickRenderTexture = new RenderTexture(CLICK_TEST_TEXTURE_SIZE, CLICK_TEST_TEXTURE_SIZE, 24, RenderTextureFormat.ARGB32, RenderTextureReadWrite.Linear);
				clickRenderTexture.filterMode = FilterMode.Point;
			}

			if (clickTestMat == null)
			{
				clickTestMat = new Material(Shader.Find("Sugar/Item/ClickTest"));
			}

			// Regenerated on every call, while the textures and material are created only when
			// missing.
			testCircle = GenerateTestCircle();

			// Child of the world camera at zero offset and rotation, so the click camera shares
			// its position and facing.
			var inputManagerGO = new GameObject("Click Test Camera");
			inputManagerGO.transform.parent = worldCamera.transform;
			inputManagerGO.transform.localPosition = Vector3.zero;
			inputManagerGO.transform.localRotation = Quaternion.identity;

			var inputManager = inputManagerGO.AddComponent<InputManagerScript>();

			// clickTestCamera is static, so a later Create replaces it.
			clickTestCamera = inputManagerGO.AddComponent<Camera>();
			clickTestCamera.orthographic = true;
			clickTestCamera.targetTexture = clickRenderTexture;
			clickTestCamera.cullingMask = 0;
			clickTestCamera.clearFlags = CameraClearFlags.SolidColor;
			clickTestCamera.backgroundColor = Color.white;

			// Fixed from the screen size at creation; a later resolution change does not update
			// them.
			inputManager.leftBorder = Screen.width * .1f;
			inputManager.topBorder = Screen.height * .9f;
			inputManager.rightBorder = Screen.width * .9f;
			inputManager.bottomBorder = Screen.height * .1f;

			return inputManager;
		}

		void TouchZoom()
		{
			if (Input.touchCount == 2)
			{
				var touchOne = Input.GetTouch(0);
				var touchTwo = Input.GetTouch(1);

				var touchOneData = new PointerEventData(EventSystem.current);
				var touchTwoData = new PointerEventData(EventSystem.current);
				touchOneData.position = touchOne.position;
				touchTwoData.position = touchTwo.position;

				var touchOneResults = new List<RaycastResult>();
				var touchTwoResults = new List<RaycastResult>();
				EventSystem.current.RaycastAll(touchOneData, touchOneResults);
				EventSystem.current.RaycastAll(touchTwoData, touchTwoResults);
				touchOneResults.AddRange(touchTwoResults);

				foreach (var result in touchOneResults)
				{
					// Any UI hit on a layer whose bit is in LayeredGraphicRaycaster.ActiveLayers
					// skips the pinch for this frame.
					if (((1 << result.gameObject.layer) & (int)LayeredGraphicRaycaster.ActiveLayers) > 0)
					{
						return;
					}
				}

				var touchDeltaMag = (touchOne.position - touchTwo.position).magnitude;

				var worldCamera = Application.SystemServices.SceneResources.WorldCamera;
				// Example: starting at distance 200 with zoom 2 stores 400; spreading to 400 gives
				// zoom 1, and spreading to 800 gives 0.5, which snaps back to 1 after release.
				if (!zoomed)
				{
					startingTouchZoomFactor = touchDeltaMag * worldCamera.Zoom;
				}

				float target = startingTouchZoomFactor / touchDeltaMag;

				SetZoom(target);

			}
			else if (zoomed != false)
			{
				// zoomed, and with it the stored pinch factor, resets only when every touch is
				// lifted.
				if (zoomed && Input.touchCount == 0)
				{
					zoomed = false;
					ActivateZoomSnap();
				}
			}
		}

		private void ActivateZoomSnap()
		{
			// The callback clears snapping when the tween finishes.
			if (Application.SystemServices.SceneResources.WorldCamera.Zoom < snapBackZoomLevel)
			{
				snapping = true;
				//do zoom snapping
				SnapZoom(() =>
				{
					snapping = false;
				});
			}
		}

		private void SnapZoom(Action done)
		{
			var worldCamera = Application.SystemServices.SceneResources.WorldCamera;
			// Tweens Zoom from its current value to snapBackZoomLevel and rescales the indicator
			// canvas on each update.
			DOTween.To(() => { return worldCamera.Zoom; },
						x => { worldCamera.Zoom = x; },
						snapBackZoomLevel, snapBackDuration).OnUpdate(SnapZoomUpdateHandler).OnComplete(() =>
						{
							if (done != null)
							{
								done();
							}
						});
		}

		private void SnapZoomUpdateHandler()
		{
			var worldCamera = Application.SystemServices.SceneResources.WorldCamera;
			var iCanvas = Application.SystemServices.SceneResources.UIManager.IndicatorCanvas as IndicatorCanvasScript;
			iCanvas.UpdateScale(worldCamera.Zoom);
		}

		//only called when drag is enabled
		private void ApplyDragVelocity()
		{
			Application.SystemServices.SceneResources.WorldCamera.Translate(dragVelocity * Time.deltaTime, Space.World);

			// With the default drags, speed 10 at 0.02 s gives 0.02 x (10 x -6 - 1) = -1.22,
			// leaving 8.78; the fling stops once a step would exceed the speed, which at 0.02 s
			// happens below about 0.023.
			var dragForce = Time.deltaTime * dragVelocity.normalized * ((dragVelocity.magnitude * nonlinearDrag) + linearDrag);

			if (dragForce.sqrMagnitude > dragVelocity.sqrMagnitude)
			{
				dragVelocityEnabled = false;
			}
			else
			{
				dragVelocity += dragForce;
			}
		}

		/// <summary>
		/// Sets dragVelocity to the slowest recent sample, so one jerky frame at release does not
		/// launch a fling; speeds 10, 12, 3 and 11 give 3.
		/// </summary>
		private void UpdateVelocity(Vector3 movement)
		{
			var newVelocity = movement / Time.deltaTime;

			if (velocityList.Count >= velocityAveragingCount)
			{
				velocityList.RemoveFirst();
			}

			velocityList.AddLast(newVelocity);

			Vector3 min = Vector3.zero;
			var minSqrMagnitude = Mathf.Infinity;
			foreach (var velocity in velocityList)
			{
				var sqrMagnitude = velocity.sqrMagnitude;
				if (sqrMagnitude < minSqrMagnitude)
				{
					min = velocity;
					minSqrMagnitude = sqrMagnitude;
				}
			}

			dragVelocity = min;
		}

		/// <summary>
		/// Returns false when SystemManager is null, and otherwise true if any of the four tutorial
		/// flags is set.
		/// </summary>
		private bool IsTutorialRunning()
		{
			var isTutorialRunning = false;
			if (Application.SystemServices.SystemManager != null)
			{
				var tutorialManager = Application.SystemServices.SystemManager.TutorialManager;
				isTutorialRunning =
					tutorialManager.TutorialA2Running ||
					tutorialManager.TutorialARunning ||
					tutorialManager.TutorialBRunning ||
					tutorialManager.TutorialCRunning;
			}
			return isTutorialRunning;
		}
	}
}
