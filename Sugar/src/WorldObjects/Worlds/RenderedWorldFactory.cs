/*
 * Builds the ground of a world and the helper objects laid over it. CreateRenderedWorld wires the
 * controller to four ground meshes, one per camera orientation, then adds the grass material, a
 * collider, the overlay grid, the darkening mask, terrain detail and a local grid.
 * RenderedWorldScript.UpdateMesh calls CreateMeshes, CreateOverlayGrid and CreateDarkeningMask
 * again after a resize. Sizes arrive in grid units and are divided by Constants.GRIDS_PER_METER to
 * give scene units. CreateCeiling and CreateKingsForest build standalone collider objects.
 */
using Sugar.Common;
using Sugar.WorldObjects.Worlds.Components;
using UnityEngine;

namespace Sugar.WorldObjects.Worlds {
	public class RenderedWorldFactory : RenderedWorldScriptFactory {
		public RenderedWorldScript CreateRenderedWorld(WorldController worldController) {
			// A null controller is logged and returns null instead of throwing further down.
			if (worldController == null) {
				Application.LogError("Error", "CreateRenderedWorld", "Parameter 'worldController' expected to be of type WorldController");
				return null;
			}

			GameObject gameObject = new GameObject("World");

			RenderedWorldScript renderedWorld = gameObject.AddComponent<RenderedWorldScript>();
			renderedWorld.WorldController = worldController;
			gameObject.layer = LayerMask.NameToLayer("World");

			Mesh[] meshes = CreateMeshes(worldController.Bounds);
			// The MeshFilter has to exist before SetMeshes, because SetMeshes assigns the current
			// mesh through GetComponent<MeshFilter>().
			gameObject.AddComponent<MeshFilter>();
			renderedWorld.SetMeshes(meshes);

			MeshRenderer meshRenderer = gameObject.AddComponent<MeshRenderer>();
			meshRenderer.sortingLayerName = "World";
			meshRenderer.material = new Material(Shaders.World);
			meshRenderer.material.renderQueue = RenderOrders.World;
			meshRenderer.material.mainTexture = Resources.Load<Texture2D>("WorldGrass");
			meshRenderer.material.SetTexture("_LumoTex", Resources.Load<Texture2D>("WorldColorMap"));
			meshRenderer.material.SetTextureScale("_LumoTex", new Vector2(2f, 3f)); // 2 wide and 3 tall

			gameObject.AddComponent<BoxCollider>();

			// This must come after WorldController is assigned, because SetOverlayGrid reads
			// Controller.Bounds for the texture tiling. It also applies overlayGridEnabled, which
			// is still false here, so the grid starts hidden.
			renderedWorld.SetOverlayGrid(CreateOverlayGrid(worldController.Bounds));
			renderedWorld.SetDarkeningMask(CreateDarkeningMask(worldController.Bounds));
			renderedWorld.TerrainDetail = CreateTerrainDetailComponent(gameObject);

			LocalGridScript localGrid = gameObject.AddComponent<LocalGridScript>();
			localGrid.RenderedObject = renderedWorld;
			renderedWorld.LocalGrid = localGrid;
			localGrid.MovementFace = CubemapFace.PositiveY;
			localGrid.OriginToMovementPlaneOffset = Vector3.zero;

			// The cast drops any fraction, so bounds.x of 120.7 gives a width of 120. UpdateMesh
			// later writes width and height back into Bounds.
			renderedWorld.width = (int) renderedWorld.Controller.Bounds.x;
			renderedWorld.height = (int) renderedWorld.Controller.Bounds.z;

			return renderedWorld;
		}

		private TerrainDetailScript CreateTerrainDetailComponent(GameObject worldGameObject) {
			// base prefab not being loaded, creating from scratch
			GameObject terrainDetailGO = new GameObject("TerrainDetail");

			TerrainDetailScript terrainDetail = terrainDetailGO.AddComponent<TerrainDetailScript>();
			terrainDetailGO.layer = LayerMask.NameToLayer("World");
			terrainDetail.terrainDetailMeshArray = PathUtility.ReadTerrainDetailMeshes();

			MeshFilter meshFilter = terrainDetailGO.AddComponent<MeshFilter>();
			terrainDetail.meshFilter = meshFilter;
			// The detail starts at orientation 0 to match the world, whose currentMesh index is
			// also 0 at this point.
			terrainDetail.SetCameraOrientation(0);

			MeshRenderer meshRenderer = terrainDetailGO.AddComponent<MeshRenderer>();
			meshRenderer.sortingLayerName = "World";
			meshRenderer.material = new Material(Shaders.OrderedUnlitTransparent);
			meshRenderer.material.renderQueue = RenderOrders.WorldDetail;
			meshRenderer.material.mainTexture = PathUtility.ReadTerrainDetailTexture();

			// Passing false keeps the local values, and the next lines then reset the scale and
			// set the world-space position to the origin.
			terrainDetailGO.transform.SetParent(worldGameObject.transform, false);
			terrainDetailGO.transform.localScale = Vector3.one;
			terrainDetailGO.transform.position = Vector3.zero;

			return terrainDetail;
		}

		public Mesh[] CreateMeshes(Vector3 controllerBounds) {
			// Every mesh shares the same vertices and differs only in its uv rotation, with index
			// i matching camera orientation i.
			Mesh[] meshes = new Mesh[4];
			for (int i = 0; i < 4; ++i)
				meshes[i] = CreateMesh(controllerBounds, i);
			return meshes;
		}

		private Mesh CreateMesh(Vector3 controllerBounds, int rotation) {
			Vector3[] vertices = new Vector3[4];
			Vector2[] uv = new Vector2[4];
			Vector2[] uv2 = new Vector2[4];
			int[] triangles = new int[6] {0, 1, 2, 0, 2, 3};
			// The ground extends 150 grid units past the bounds on every side. With bounds.x =
			// 300, the vertices run from x = -150 to x = 450 in grid units before the division
			// into scene units.
			int BORDER_PADDING = 150;

			// The corners go bottom-left, top-left, top-right, bottom-right. Seen from +Y,
			// triangles {0,1,2} and {0,2,3} wind clockwise, which is Unity's front face, so the
			// quad faces up.
			vertices[0] = new Vector3(-BORDER_PADDING, 0f, -BORDER_PADDING) / Constants.GRIDS_PER_METER;
			vertices[1] = new Vector3(
				-BORDER_PADDING, 0f, controllerBounds.z + BORDER_PADDING) / Constants.GRIDS_PER_METER;
			vertices[2] = new Vector3(
				controllerBounds.x + BORDER_PADDING, 0f, controllerBounds.z + BORDER_PADDING) / Constants.GRIDS_PER_METER;
			vertices[3] = new Vector3(
				controllerBounds.x + BORDER_PADDING, 0f, -BORDER_PADDING) / Constants.GRIDS_PER_METER;

			// The rotation changes which corner receives uv (0,0). With rotation = 1, vertex 1
			// gets (0,0), vertex 2 gets (0,1), vertex 3 gets (1,1) and vertex 0 gets (1,0), which
			// turns the texture a quarter turn. uv2 keeps the unrotated mapping in every mesh.
			uv[rotation % 4]                 = new Vector2(0f, 0f);
			uv[(1 + rotation) % 4]               = new Vector2(0f, 1f);
			uv[(2 + rotation) % 4]               = new Vector2(1f, 1f);
			uv[(3 + rotation) % 4]               = new Vector2(1f, 0f);

			uv2[0] = new Vector2(0f, 0f);
			uv2[1] = new Vector2(0f, 1f);
			uv2[2] = new Vector2(1f, 1f);
			uv2[3] = new Vector2(1f, 0f);

			Mesh mesh = new Mesh {
				vertices = vertices,
				uv = uv,
				uv2 = uv2,
				triangles = triangles
			};
			mesh.RecalculateNormals();
			mesh.RecalculateBounds();

			return mesh;
		}

		/// <summary>
		/// The overlay quad covers exactly the world bounds, with no padding, and spans uv 0 to 1.
		/// SetOverlayGrid later sets its tiling to bounds divided by 8.
		/// </summary>
		public GameObject CreateOverlayGrid(Vector3 controllerBounds) {
			GameObject overlayGrid = new GameObject("OverlayGrid");
			overlayGrid.layer = LayerMask.NameToLayer("World");

			MeshFilter meshFilter = overlayGrid.AddComponent<MeshFilter>();

			Vector3[] overlayGridVertices = new Vector3[4];
			Vector2[] overlayGridUVs = new Vector2[4];
			int[] overlayGridTriangles = new int[6] { 0, 1, 2, 0, 2, 3 };

			overlayGridVertices[0] = new Vector3(0f, 0f, 0f);                                                                           //bl
			overlayGridVertices[1] = new Vector3(0f, 0f, controllerBounds.z) / Constants.GRIDS_PER_METER;                               //tl
			overlayGridVertices[2] = new Vector3(controllerBounds.x, 0f, controllerBounds.z) / Constants.GRIDS_PER_METER;               //tr
			overlayGridVertices[3] = new Vector3(controllerBounds.x, 0f, 0f) / Constants.GRIDS_PER_METER;                               //br

			overlayGridUVs[0] = new Vector2(0f, 0f);
			overlayGridUVs[1] = new Vector2(0f, 1f);
			overlayGridUVs[2] = new Vector2(1f, 1f);
			overlayGridUVs[3] = new Vector2(1f, 0f);

			Mesh overlayGridMesh = new Mesh {
				vertices = overlayGridVertices,
				uv = overlayGridUVs,
				triangles = overlayGridTriangles
			};
			overlayGridMesh.RecalculateNormals();
			overlayGridMesh.RecalculateBounds();

			meshFilter.mesh = overlayGridMesh;

			MeshRenderer meshRenderer = overlayGrid.AddComponent<MeshRenderer>();
			meshRenderer.sortingLayerName = "World";
			meshRenderer.material = new Material(Shaders.OrderedUnlitTransparent);
			meshRenderer.material.renderQueue = RenderOrders.WorldGrid;
			meshRenderer.material.mainTexture = Resources.Load<Texture2D>("WorldOverlayGrid");

			return overlayGrid;
		}

		public GameObject CreateCeiling(Vector3 center, Vector3 size) {
			GameObject gameObject = new GameObject("Ceiling");
			gameObject.layer = LayerMask.NameToLayer("Ceiling");
			BoxCollider boxCollider = gameObject.AddComponent<BoxCollider>();

			// The y of the center is negated before it becomes the collider center, and the object
			// itself is then raised to Constants.WallHeight.
			center.y = center.y * -1;
			boxCollider.center = center;
			boxCollider.size = size;
			gameObject.transform.Translate(0, Constants.WallHeight, 0);

			return gameObject;
		}

		public GameObject CreateKingsForest(Vector3 center, Vector3 size) {
			GameObject gameObject = new GameObject("KingsForest");
			gameObject.layer = LayerMask.NameToLayer("KingsForest");
			BoxCollider boxCollider = gameObject.AddComponent<BoxCollider>();

			center.y = center.y * -1;
			boxCollider.center = center;
			boxCollider.size = size;
			// The position is fixed and does not depend on the world bounds.
			gameObject.transform.position = new Vector3(
				12f,
				0, 17.7f);
			return gameObject;
		}

		public GameObject CreateDarkeningMask(Vector3 controllerBounds) {
			GameObject darkeningMask = new GameObject("DarkeningMask");
			darkeningMask.layer = LayerMask.NameToLayer("World");

			MeshFilter meshFilter = darkeningMask.AddComponent<MeshFilter>();
			meshFilter.mesh = CreateDarkeningMesh(controllerBounds);

			MeshRenderer meshRenderer = darkeningMask.AddComponent<MeshRenderer>();
			meshRenderer.sortingLayerName = "World";
			meshRenderer.material = new Material(Shaders.OrderedUnlitTransparent);
			meshRenderer.material.mainTexture = Resources.Load<Texture2D>("PlotTexture");
			// this has to be one higher than the render order for TerrainDetail because the mask otherwise appears under the grass
			meshRenderer.material.renderQueue = RenderOrders.WorldDetail + 1;

			return darkeningMask;
		}

		/// <summary>
		/// Builds a 4x4 vertex grid, with vertex index j + i*4 where i steps along x and j along z.
		/// Columns and rows 1 and 2 sit at 0 and at width/height, so cell (5,6,10,9) is exactly the
		/// world bounds. The triangle list covers the other eight cells and leaves that centre cell
		/// out, so the mask darkens only the padded border. The u values 0, 0.4, 0.6 and 1 give the
		/// border cells the outer bands of the texture.
		/// </summary>
		private Mesh CreateDarkeningMesh(Vector3 bounds) {
			Vector3[] vertices = new Vector3[16];
			Vector2[] uv = new Vector2[16];

			float width = bounds.x;
			float height = bounds.z;

			// 16 vertices, all arranged in a subdivided grid
			float[] xOutside = new [] { (0f - RenderedWorldScript.BORDER_PADDING) / Constants.GRIDS_PER_METER, 0f, width / Constants.GRIDS_PER_METER, (width + RenderedWorldScript.BORDER_PADDING) / Constants.GRIDS_PER_METER };
			float[] zOutside = new [] { (0f - RenderedWorldScript.BORDER_PADDING) / Constants.GRIDS_PER_METER, 0f, height / Constants.GRIDS_PER_METER, (height + RenderedWorldScript.BORDER_PADDING) / Constants.GRIDS_PER_METER };

			float[] u = new [] { 0, 0.4f, 0.6f, 1 };

			int i;
			int j;
			int phase;
			for (i = 0; i <= 3; i++) {
				for (j = 0; j <= 3; j++) {
					phase = j + (i * 4);
					vertices[phase] = new Vector3(xOutside[i], 0, zOutside[j]);
					uv[phase] = new Vector2(u[i], u[j]);
				}
			}

			int[] triangles = new [] {
				0, 1, 5,
				0, 5, 4,
				1, 2, 6,
				1, 6, 5,
				2, 3, 7,
				2, 7, 6,
				4, 5, 9, // middle row
				4, 9, 8,
				6, 7, 11,
				6, 11,10,
				8, 9, 13,
				8, 13, 12,
				9, 10, 14,
				9, 14, 13,
				10, 11, 15,
				10, 15, 14
			};
			Mesh mesh = new Mesh {
				vertices = vertices,
				uv = uv,
				triangles = triangles
			};
			mesh.RecalculateNormals();
			mesh.RecalculateBounds();

			return mesh;
		}

	}
}
