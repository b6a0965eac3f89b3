/*
 * Runtime component of the world ground. It keeps four ground meshes and shows the one matching
 * the camera orientation, owns the overlay grid and darkening mask as children and replaces them
 * on resize, and creates the four edge objects on first access from width and height. UpdateMesh
 * is the resize path: it copies width and height into the controller's bounds, then rebuilds the
 * edges, meshes, texture tiling, collider, movement bounds, the ceiling and forest colliders, the
 * grid and the mask. Clicks run the controller's command, while scroll and drag go to the input
 * manager.
 */
using Sugar.Common;
using Sugar.WorldObjects.Worlds.Components;
using Sugar.WorldObjects.Plots;
using UnityEngine;
using UnityEngine.EventSystems;

namespace Sugar.WorldObjects.Worlds {
	public class RenderedWorldScript : RenderedObjectScript, IDragHandler, IScrollHandler, IPointerClickHandler {
		/// <summary>
		/// These are in grid units; Constants.ToMeters converts them when edges are sized.
		/// </summary>
		public int width, height;
		public const int BORDER_PADDING = 150;
		private const float EDGE_DEPTH = 24f;
		private Mesh[] meshes;
		private int currentMesh;

		GameObject overlayGrid;
		GameObject DarkeningMask;
		
		private WorldEdgeScript northEdge;
		private WorldEdgeScript southEdge;
		private WorldEdgeScript eastEdge;
		private WorldEdgeScript westEdge;
		/// <summary>
		/// These record the size the edges were built for, so CreateEdges can tell when a resize
		/// requires rebuilding them.
		/// </summary>
		private int edgeWidth, edgeHeight;

		private bool overlayGridEnabled;

		public WorldController WorldController { get; set; }

		public override BaseController Controller {
			get { return WorldController; }
		}

		public Vector3 Center {
			get {
				Vector3 center = Controller.Bounds;
                // Y is zeroed first so that the centre lies on the ground plane. The half-size in
                // scene units is then snapped to the local grid.
                center.y = 0f;
				center /= Constants.GRIDS_PER_METER; // world scale
				center = LocalGrid.SnapToGrid(center / 2, 1);
				return center;
			}
		}

		public bool OverlayGridEnabled {
			get { return overlayGridEnabled; }
			set { overlayGridEnabled = value; EnableOverlayGrid(value); }
		}

		public TerrainDetailScript TerrainDetail { get; set; }

		public WorldEdgeScript NorthEdge {
			get {
				if (northEdge == null) {
					// The edge is created on first access. Its length spans the width plus the
					// padding on both sides, and the same applies to the other three edges.
					northEdge = WorldEdgeScript.Create("North Edge", gameObject,
						Constants.ToMeters(width) + 2 * Constants.ToMeters(BORDER_PADDING),
						2);
				}
				return northEdge;
			}
		}

		public WorldEdgeScript SouthEdge {
			get {
				if (southEdge == null) {
					southEdge = WorldEdgeScript.Create("South Edge", gameObject,
						Constants.ToMeters(width) + 2 * Constants.ToMeters(BORDER_PADDING),
						0);
				}
				return southEdge;
			}
		}

		public WorldEdgeScript EastEdge {
			get {
				if (eastEdge == null) {
					eastEdge = WorldEdgeScript.Create("East Edge", gameObject,
						Constants.ToMeters(height) + 2 * Constants.ToMeters(BORDER_PADDING),
						3);
				}
				return eastEdge;
			}
		}

		public WorldEdgeScript WestEdge {
			get {
				if (westEdge == null) {
					westEdge = WorldEdgeScript.Create("West Edge", gameObject,
						Constants.ToMeters(height) + 2 * Constants.ToMeters(BORDER_PADDING),
						1);
				}
				return westEdge;
			}
		}

		#region EventHandling
		public void OnPointerClick(PointerEventData data) {
			if (Controller.CanClick())
				Controller.ClickCommand.Execute();
		}

		public void OnScroll(PointerEventData data) {
			Application.SystemServices.SceneResources.InputManagerScript.HandleScroll(data);
		}

		public void OnDrag(PointerEventData data) {
			Application.SystemServices.SceneResources.InputManagerScript.HandleDrag(data.delta);
		}
		#endregion

		public void UpdateMesh() {
			RenderedWorldScriptFactory worldFactory = Application.SystemServices.SystemManager.WorldsManager.RenderedWorldFactory;

			// Width and height drive the resize, so the bounds are written first and every later
			// step uses the new size.
			WorldController.Bounds = new Vector3(width, 0f, height);

			CreateEdges();

			UnityGameObject.GetComponent<MeshFilter>();
			SetMeshes(worldFactory.CreateMeshes(WorldController.Bounds));

			MeshRenderer meshRenderer = UnityGameObject.GetComponent<MeshRenderer>();
			// The ground mesh spans the bounds plus 300 grid units, and the grass tiles once per
			// 15 units. With bounds.x = 300, that gives (300 + 300) / 15 = 40 tiles across.
			meshRenderer.material.mainTextureScale = new Vector2(
				(Controller.Bounds.x + 300) / 15,
				(Controller.Bounds.z + 300) / 15);

			BoxCollider boxCollider = UnityGameObject.GetComponent<BoxCollider>();
			Vector3 bounds = Controller.Bounds / Constants.GRIDS_PER_METER;
			// The collider covers the padded ground on x and z but is only 0.1 thick.
			bounds.x = Mathf.Abs(bounds.x) + 2f * BORDER_PADDING / Constants.GRIDS_PER_METER;
			bounds.y = 0.1f;
			bounds.z = Mathf.Abs(bounds.z) + 2f * BORDER_PADDING / Constants.GRIDS_PER_METER;
            bounds -= new Vector3(0.1f, 0, 0.1f) / Constants.GRIDS_PER_METER;  // otherwise highlited edge gets clicked
			boxCollider.size = bounds;

			Vector3 center = Controller.Bounds / Constants.GRIDS_PER_METER / 2;
			// The collider's centre is set half its thickness, plus a tiny margin, below y = 0, so
			// its top face sits just under the ground plane.
			center.y = -1f * bounds.y / 2 - 0.0001f;
			boxCollider.center = center;

			LocalGrid.MovementBounds = Controller.Bounds;

			WorldController.CreateCeilingCollider();
			WorldController.CreateKingsForestCollider();
			SetOverlayGrid(worldFactory.CreateOverlayGrid(Controller.Bounds));
			SetDarkeningMask(worldFactory.CreateDarkeningMask(Controller.Bounds));
		}

		private void CreateEdges() {
			// Edges are destroyed only when the size has changed; otherwise the existing edges are
			// just repositioned below.
			bool resized = edgeWidth != width || edgeHeight != height;
			if (resized) {
				DestroyEdge(ref northEdge);
				DestroyEdge(ref southEdge);
				DestroyEdge(ref eastEdge);
				DestroyEdge(ref westEdge);
			}
			edgeWidth = width;
			edgeHeight = height;

			float xDim = Constants.ToMeters(width);
			float zDim = Constants.ToMeters(height);

			NorthEdge.transform.position = new Vector3(xDim / 2, 0, zDim + (NorthEdge.SingleRowDepth / 2));
			SouthEdge.transform.position = new Vector3(xDim / 2, 0, (SouthEdge.SingleRowDepth / 2) - SouthEdge.TotalDepth);

			EastEdge.transform.eulerAngles = new Vector3(0, -90, 0);
			EastEdge.transform.position = new Vector3(xDim + EastEdge.TotalDepth - EastEdge.SingleRowDepth / 2, 0, zDim / 2);
			WestEdge.transform.eulerAngles = new Vector3(0, -90, 0);
			WestEdge.transform.position = new Vector3(-WestEdge.SingleRowDepth / 2, 0, zDim / 2);
		}

		private void DestroyEdge(ref WorldEdgeScript edge) {
			if (edge != null)
				Destroy(edge.gameObject);
			edge = null;
		}

		public void SetCameraOrientation(int orientation) {
			// The double modulo maps negative values into the range 0 to 3; for example -1 % 4 =
			// -1, +4 gives 3, and % 4 leaves 3. The edges still receive the raw orientation.
			currentMesh = (orientation % 4 + 4) % 4;
			SetCurrentMesh();
			TerrainDetail.SetCameraOrientation(currentMesh);

			UpdateEdgeOrientations(orientation);
		}
		
		private void UpdateEdgeOrientations(int orientation) {
            NorthEdge.SetOrientation(orientation);
            SouthEdge.SetOrientation(orientation);
            EastEdge.SetOrientation(orientation);
            WestEdge.SetOrientation(orientation);
        }

		public void SetMeshes(Mesh[] meshes) {
			// meshes must contain 4 Mesh objects. One for each orientation of the camera.
			this.meshes = meshes;
			SetCurrentMesh();
		}

		private void SetCurrentMesh() {
			// The mesh is chosen by currentMesh, so a new set from SetMeshes keeps the current
			// camera orientation.
			GetComponent<MeshFilter>().mesh = meshes[currentMesh];

		}

		public void SetOverlayGrid(GameObject overlayGrid) {
			// Any previous grid is destroyed first. Reapplying overlayGridEnabled makes the new
			// grid match the current toggle.
			if (this.overlayGrid != null)
				Destroy(this.overlayGrid);
			this.overlayGrid = overlayGrid;
			overlayGrid.transform.parent = gameObject.transform;
			overlayGrid.transform.position = Vector3.zero;
			MeshRenderer meshRenderer = overlayGrid.GetComponent<MeshRenderer>();
			meshRenderer.material.mainTextureScale = new Vector2(Controller.Bounds.x / 8f, Controller.Bounds.z / 8f);
			EnableOverlayGrid(overlayGridEnabled);

		}

		public void SetDarkeningMask(GameObject darkeningMask) {
			// As with the overlay grid, the old mask is destroyed before the new one takes its
			// place under this object.
			if (DarkeningMask != null)
				Destroy(DarkeningMask);
			DarkeningMask = darkeningMask;
			DarkeningMask.transform.parent = gameObject.transform;
			DarkeningMask.transform.position = Vector3.zero;
		}

		public void SetTerrainDetailVisibility(bool on) {
			TerrainDetail.gameObject.SetActive(on);
		}

		private void EnableOverlayGrid(bool enable) {
			overlayGrid.SetActive(enable);
		}
        
        public void EnterBuildMode() {
            // This uses the backing fields rather than the lazy properties, so the edges must
            // already exist, as they do after CreateEdges or SetCameraOrientation.
            northEdge.EnterBuildMode();
            southEdge.EnterBuildMode();
            eastEdge.EnterBuildMode();
            westEdge.EnterBuildMode();
        }
        
        public void ExitBuildMode() {
            northEdge.ExitBuildMode();
            southEdge.ExitBuildMode();
            eastEdge.ExitBuildMode();
            westEdge.ExitBuildMode();
        }
	}
}
