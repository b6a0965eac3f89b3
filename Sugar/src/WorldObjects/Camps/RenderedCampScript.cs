/*
 * Handles a camp's footprint in the scene: its size, grid-snapped position, quarter-turn rotation,
 * pointer input and the shading of the items it holds. UpdateMesh turns width and height into the
 * controller's bounds, selection mesh, edge arrows and box collider, and Rotate, Center,
 * GetWorldCenter and IsAvailable later read those values back. Tap, placement-validity and
 * game-state changes all go through UpdateShaderState or SetShaderState, which push one shader
 * state to every item in CampController.Items and show or hide the dirt patch.
 */
using Sugar;
using static Sugar.Enums;
using Sugar.WorldObjects.RenderOrderManager;
using Sugar.WorldObjects.Camps.Components;
using UnityEngine;
using Sugar.Common;
using UnityEngine.EventSystems;

namespace Sugar.WorldObjects.Camps
{
	public class RenderedCampScript : RenderedObjectScript,
		IPointerClickHandler, IScrollHandler, IPointerDownHandler, IPointerUpHandler
	{
		/// <summary>
		/// Footprint size in tiles; UpdateMesh copies width onto the bounds' x and the shape width.
		/// </summary>
		public int width;
		/// <summary>
		/// Footprint depth in tiles; UpdateMesh copies height onto the bounds' z and the shape
		/// height.
		/// </summary>
		public int height;

		/// <summary>
		/// Set only through SetInvalidLocationFlag, which also moves the items' render layer and
		/// refreshes shading.
		/// </summary>
		bool invalidLocation;
		Sugar.WorldObjects.Items.Components.InvalidLocationCheckScript invalidLocationCheck;

		/// <summary>
		/// Quarter turns about the local y axis, from 0 to 3; for example 270° gives 3, and 359°
		/// rounds to 4, which the modulo turns into 0.
		/// </summary>
		public int LocalOrientation {
			get {
				var currentAngle = transform.localEulerAngles.y;
				var abstractOrientation = Mathf.RoundToInt (currentAngle / 90);
				return abstractOrientation % 4;
			}
		}

		public DirtPatchScript DirtPatch { get; set; }
		public CampController CampController { get; set; }

		public override BaseController Controller {
			get {
				return CampController;
			}
		}

		/// <summary>
		/// Midpoint of the footprint in local metres: bounds are in tiles, so for 6x4 tiles the y
		/// is zeroed, the result is divided by TilesPerMeter and then halved, and the point is
		/// snapped to the local grid.
		/// </summary>
		public Vector3 Center {
			get {
				var worldBoundsWithYZero = Controller.Bounds;
				worldBoundsWithYZero.y = 0f;
				var localBoundsWithYZero = worldBoundsWithYZero / Constants.TilesPerMeter;
				var center = localBoundsWithYZero / 2;
				return LocalGrid.SnapToGrid (center);
			}
		}

		public GameObject ArrowContainer { get; set; }
		public GameObject NorthArrow { get; set; }
		public GameObject EastArrow { get; set; }
		public GameObject SouthArrow { get; set; }
		public GameObject WestArrow { get; set; }

		/// <summary>
		/// Rays are cast from the camp's centre in world space along four axes, each reaching as
		/// far as Bounds.x. The spot counts as available when all four hit with the first mask, or
		/// else when any one hits with the second.
		/// </summary>
		public bool IsAvailable {
			get {
				bool isAvailable;

				// The rays start at the footprint centre moved into world space.
				var center = transform.TransformPoint (Center);

				// Once inverted, this mask holds layer 20 and layers 22 to 31, and drops layers 0
				// to 21 apart from 20.
				int currentLevelMask = 1;
				for (int layer = 1; layer < 22; layer++) {
					if (layer != 20) {
						currentLevelMask |= (1 << layer);
					}
				}
				currentLevelMask |= (1 << 2);
				currentLevelMask = ~currentLevelMask;

				// Once inverted, this mask holds layer 14 and layers 22 to 31 in the same way.
				int allLevelMask = 1;
				for (int layer = 1; layer < 22; layer++) {
					if (layer != 14) {
						allLevelMask |= (1 << layer);
					}
				}
				allLevelMask |= (1 << 2);
				allLevelMask = ~allLevelMask;

				isAvailable = Physics.Raycast (center, Vector3.down, Controller.Bounds.x, currentLevelMask);
				isAvailable &= Physics.Raycast (center, Vector3.up, Controller.Bounds.x, currentLevelMask);
				isAvailable &= Physics.Raycast (center, Vector3.right, Controller.Bounds.x, currentLevelMask);
				isAvailable &= Physics.Raycast (center, Vector3.left, Controller.Bounds.x, currentLevelMask);
				if (!isAvailable) {
					isAvailable = Physics.Raycast (center, Vector3.down, Controller.Bounds.x, allLevelMask);
					isAvailable |= Physics.Raycast (center, Vector3.up, Controller.Bounds.x, allLevelMask);
					isAvailable |= Physics.Raycast (center, Vector3.right, Controller.Bounds.x, allLevelMask);
					isAvailable |= Physics.Raycast (center, Vector3.left, Controller.Bounds.x, allLevelMask);
				}

				return isAvailable;
			}
		}

		public bool HasHadValidLocation { get; set; }

		public bool InvalidLocation {
			get {
				return invalidLocation;
			}
		}

		public Sugar.WorldObjects.Items.Components.InvalidLocationCheckScript InvalidLocationCheck {
			get {
				if (invalidLocationCheck == null) {
					invalidLocationCheck = GetComponent<Sugar.WorldObjects.Items.Components.InvalidLocationCheckScript> ();
				}

				return invalidLocationCheck;
			}
		}

		public Sugar.WorldObjects.Items.Components.IShaderSelector ShaderSelector { get; set; }

		public Sugar.WorldObjects.Items.Components.ShaderStateConfig CurrentShaderState { get; protected set; }

		public bool TapInProgress { get; protected set; }

		public void OnPointerClick (PointerEventData data)
		{
			// The controller decides whether the click goes through; a forwarded click arrives
			// here with null event data, which this method never reads.
			if (Controller.CanClick ()) {
				Controller.ClickCommand.Execute ();
			}
		}

		public void OnPointerDown (PointerEventData data)
		{
			var currentState = Application.SystemServices.GlobalData.GameState.Current;
			// A press starts a tap only in the Normal state, or in Design while the current level
			// is still below the camp's unlock level; a release always ends it.
			if (currentState == GameStates.Normal || (currentState == GameStates.Design && Application.SystemServices.GlobalData.Level.CurrentLevel < this.CampController.UnlockLevel)) {
				HandleTap (true);
			}
		}

		public void OnPointerUp (PointerEventData data)
		{
			HandleTap (false);
		}

		/// <summary>
		/// TapInProgress is set before the shader refresh so that the refresh runs with the new tap
		/// state; the dirt patch then gets the same flag.
		/// </summary>
		void HandleTap (bool tapInProgress)
		{
			TapInProgress = tapInProgress;
			UpdateShaderState ();

			DirtPatch.SetTappedState (tapInProgress);
		}

		public void OnScroll (PointerEventData data)
		{
			Application.SystemServices.SceneResources.InputManagerScript.HandleScroll (data);
		}

		/// <summary>
		/// Turns the camp to orientation × 90° about y, so 3 gives 270°, then applies the world
		/// camera's orientation again to every item, if the controller and its items exist.
		/// </summary>
		public void SetLocalOrientation (int orientation)
		{
			var abstractOrientation = (float)90 * orientation;
			transform.localEulerAngles = new Vector3 (0, abstractOrientation, 0);

			if (this.CampController != null && this.CampController.Items != null) {
				foreach (var item in this.CampController.Items) {
					item.RenderedItem.SetCameraOrientation (Application.SystemServices.SceneResources.WorldCamera.Orientation);
				}
			}
		}

		public void ForwardClickHandler ()
		{
			OnPointerClick (null);
		}

		/// <summary>
		/// SendMessage calls any method named HandleDrag on this game object's components;
		/// HandlePress below is reached the same way.
		/// </summary>
		public void ForwardOnDragHandler (Vector2 distance)
		{
			UnityGameObject.SendMessage ("HandleDrag", distance);
		}

		public void ForwardOnPressHandler (bool isDown)
		{
			UnityGameObject.SendMessage ("HandlePress", isDown);
		}

		/// <summary>
		/// Rebuilds everything that depends on width and height; run it after changing either one.
		/// </summary>
		public void UpdateMesh ()
		{
			this.CampController.Shape.Width = width;
			this.CampController.Shape.Height = height;
			this.CampController.Bounds = new Vector3 (width, 0, height);
			var mesh = Application.SystemServices.SystemManager.CampManager.RenderedFactory.CreateSelectionMesh (this.CampController.Bounds);
			this.GetComponent<MeshFilter> ().mesh = mesh;
			PositionArrows (this.CampController.Bounds);
			// Puts the selection mesh's material in the camp render queue.
			this.Renderer.material.renderQueue = RenderOrders.Camps;

			this.CampController.RenderedCamp.LocalGrid.MovementBounds = this.CampController.Bounds;
			this.CampController.RenderedCamp.LocalGrid.OriginToMovementPlaneOffset = Vector3.zero;

			var collider = GetComponent<BoxCollider> ();
			// The collider is 0.25 units thick before the TilesPerMeter scaling; setting its
			// centre to half its size puts one corner on the local origin, so it covers the
			// footprint from there.
			var campBounds = new Vector3 (width, 0.25f, height) / Constants.TilesPerMeter;
			// Constants.Shrink is taken from the size only, so the collider ends up a little
			// smaller than the footprint.
			collider.size = campBounds - Constants.Shrink;
			collider.center = campBounds / 2;
		}

		/// <summary>
		/// Places one arrow just outside the middle of each edge, half the arrow's y scale plus 0.1
		/// m beyond the footprint, which starts at the local origin.
		/// </summary>
		void PositionArrows (Vector3 bounds)
		{
			var arrowOffset = NorthArrow.transform.localScale.y / 2 + 0.1f;

			var width = Sugar.Common.Constants.ToMeters (bounds.x);
			var halfWidth = width / 2;
			var height = Sugar.Common.Constants.ToMeters (bounds.z);
			var halfHeight = height / 2;

			NorthArrow.transform.localPosition = new Vector3 (halfWidth, 0f, height + arrowOffset);
			EastArrow.transform.localPosition = new Vector3 (width + arrowOffset, 0f, halfHeight);
			SouthArrow.transform.localPosition = new Vector3 (halfWidth, 0f, -arrowOffset);
			WestArrow.transform.localPosition = new Vector3 (-arrowOffset, 0f, halfHeight);
		}

		public void RotateClockwise ()
		{
			Rotate (1);
		}

		public void RotateCounterClockwise ()
		{
			Rotate (-1);
		}

		void Rotate (int amount)
		{
			// The "+ 4) % 4" keeps the result in 0..3, because C# % can give a negative value: 0 −
			// 1 gives -1, plus 4 gives 3, which stays 3.
			var newOrientation = ((LocalOrientation + amount) % 4 + 4) % 4;

			// The collider's world centre is read before and after turning; the camp is then moved
			// back by the difference, so it turns about its centre and not its corner, and the
			// result is snapped to the parent's grid.
			var boxCollider = GetComponent<BoxCollider> ();
			var currentCenter = boxCollider.bounds.center;
			SetLocalOrientation (newOrientation);
			var newCenter = boxCollider.bounds.center;

			var delta = newCenter - currentCenter;
			var worldOffset = WorldPosition - delta;
			var localPosition = Controller.Parent.RenderedObject.LocalGrid.ToLocalPosition (worldOffset);
			var gridPosition = Controller.Parent.RenderedObject.LocalGrid.SnapToGrid (localPosition);
			LocalPosition = gridPosition;
		}

		/// <summary>
		/// Collider centre in local space, which UpdateMesh set to half the footprint.
		/// </summary>
		public Vector3 GetCenter ()
		{
			var boxCollider = this.UnityGameObject.GetComponent<BoxCollider> ();
			return boxCollider.center;
		}

		public Vector3 GetWorldCenter ()
		{
			return this.UnityGameObject.transform.TransformPoint (GetCenter ());
		}

		public Vector3 GetSpawnPoint ()
		{
			var point = Vector3.zero;
			// Only levels 1 to 4 have a spawn point; any other level uses the local origin, which
			// is then turned into world space.
			switch (this.CampController.Level) {
			case 1:
				point = this.CampController.SpawnPoint1;
				break;
			case 2:
				point = this.CampController.SpawnPoint2;
				break;
			case 3:
				point = this.CampController.SpawnPoint3;
				break;
			case 4:
				point = this.CampController.SpawnPoint4;
				break;
			}

			var worldPoint = this.transform.TransformPoint (point);
			return worldPoint;
		}

		public int GetSpawnRotation ()
		{
			var rotation = 0;
			// Levels other than 1 to 4 give a rotation of 0.
			switch (this.CampController.Level) {
			case 1:
				rotation = this.CampController.SpawnRotation1;
				break;
			case 2:
				rotation = this.CampController.SpawnRotation2;
				break;
			case 3:
				rotation = this.CampController.SpawnRotation3;
				break;
			case 4:
				rotation = this.CampController.SpawnRotation4;
				break;
			}

			return rotation;
		}

		public void SetInvalidLocationFlag (bool value)
		{
			invalidLocation = value;
			// HasHadValidLocation is set on the first valid placement and is never cleared here.
			if (!value) {
				HasHadValidLocation = true;
			}

			// While the location is invalid, the items are drawn on the overlay layer; otherwise
			// they go back to the standard layer.
			if (invalidLocation) {
				UpdateRenderingNodeLayer (GraphLayer.Overlay);
			} else {
				UpdateRenderingNodeLayer (GraphLayer.Standard);
			}

			UpdateShaderState ();
		}

		public void ShowSelectionMesh (bool show)
		{
			Renderer.enabled = show;
			ArrowContainer.SetActive (show);
		}

		public void UpdateShaderState ()
		{
			SetShaderState (ShaderSelector.GetShader ());
		}

		/// <summary>
		/// Stores the state so that SetShade can apply it again, then pushes it to every item; the
		/// dirt patch is hidden while in the Build state.
		/// </summary>
		public void SetShaderState (Sugar.WorldObjects.Items.Components.ShaderStateConfig shaderState)
		{
			CurrentShaderState = shaderState;

			foreach (var item in this.CampController.Items) {
				item.RenderedItem.SetShaderState (shaderState);
			}

			{
				var shouldShowDirtPatch = Application.SystemServices.GlobalData.GameState.Current != GameStates.Build;
				DirtPatch.gameObject.SetActive (shouldShowDirtPatch);
			}
		}

		/// <summary>
		/// Each item's 2D render node is removed and added again, which moves it to the new layer;
		/// the item's Rug flag is passed along.
		/// </summary>
		void UpdateRenderingNodeLayer (GraphLayer layer)
		{
			var factory = Application.SystemServices.SystemManager.RenderOrderManager;
			foreach (var item in this.CampController.Items) {
				factory.RemoveObject2DNode (item.RenderedItem);
				factory.AddObject2DNode (item.RenderedItem, layer, item.ToolData.Rug);
			}
		}

		/// <summary>
		/// Every item takes the new shade, and the stored shader state is applied again so that the
		/// shade shows.
		/// </summary>
		void SetShade (Color shade)
		{
			foreach (var item in this.CampController.Items) {
				item.RenderedItem.Shade = shade;
				item.RenderedItem.SetShaderState (CurrentShaderState);
			}
		}
	}
}
