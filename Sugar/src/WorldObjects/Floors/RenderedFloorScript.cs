/*
 * Rendered side of a floor. It routes clicks to item placement and to the controller's click
 * command, hands scroll and drag to the input manager, and keeps the collider, mesh, texture
 * tiling and grid bounds in step with the floor's size. SetShape positions and sizes the floor
 * from a ShapeRuntime, SetSize rebuilds everything that depends on size, and SetTexture retiles.
 */
using Sugar.AbstractObjects;
using Sugar.WorldObjects.Items;
using UnityEngine;
using UnityEngine.EventSystems;
using Sugar.Common;

namespace Sugar.WorldObjects.Floors
{
	public class RenderedFloorScript : RenderedObjectScript, IPointerClickHandler, IDragHandler, IScrollHandler
	{
		public bool DisableClickMethods
		{
			get;
			set;
		}

		public FloorController FloorController { get; set; }
		public override BaseController Controller
		{
			get
			{
				return FloorController;
			}
		}
		Vector3 floorSize;
		Vector2 textureSize;

		/// <summary>
		/// In floor texture mode the floor is reported to ItemPlacement, and the controller's click
		/// command may still run afterwards.
		/// </summary>
		public void OnPointerClick(PointerEventData data)
		{
			if (ItemPlacement.Mode == ItemPlacement.PlacementMode.FloorTexture)
			{
				ItemPlacement.FloorClicked(FloorController);
			}

			if (Controller.CanClick())
			{
				Controller.ClickCommand.Execute();
			}
		}

		public void OnScroll(PointerEventData data)
		{
			Application.SystemServices.SceneResources.InputManagerScript.HandleScroll(data);
		}

		public void OnDrag(PointerEventData data)
		{
			Application.SystemServices.SceneResources.InputManagerScript.HandleDrag(data.delta);
		}

		/// <summary>
		/// Only x and z follow the size; the collider keeps its thickness and height and is centred
		/// so it spans out from the local origin.
		/// </summary>
		public void SetSize(Vector3 size)
		{
			floorSize = size;

			//update collider
			BoxCollider collider = GetComponent<BoxCollider>();
			if (collider != null)
			{
				Vector3 colSize = collider.size;
				Vector3 colCenter = collider.center;
				colSize.x = size.x;
				colSize.z = size.z;
				colCenter.x = size.x / 2;
				colCenter.z = size.z / 2;

				collider.size = colSize;
				collider.center = colCenter;
			}

			//Update mesh
			UpdateMesh();
			//Update texture
			UpdateTextureScale();

			// The bounds are in tiles, while the mesh is in world units.
			LocalGrid.MovementBounds = new Vector3(size.x * Constants.TilesPerMeter, 0, size.z * Constants.TilesPerMeter);
		}

		public void SetShape(ShapeRuntime shape)
		{
			// The shape's Left maps to x and Top to z; Height becomes the z extent.
			LocalPosition = new Vector3(shape.Left, 0, shape.Top);
			SetSize(new Vector3(shape.Width, 1, shape.Height));
		}

		public void SetTexture(Texture texture, Vector2 textureSize)
		{
			// Absolute values keep the tiling scale from going negative for sizes given with a
			// negative sign.
			this.textureSize = new Vector2(Mathf.Abs(textureSize.x), Mathf.Abs(textureSize.y));
			Renderer.material.mainTexture = texture;
			UpdateTextureScale();
		}

		void UpdateTextureScale()
		{
			// Floor size in tiles divided by texture size gives the repeat count, so a floor 40
			// tiles wide with a 20-wide texture repeats it twice.
			Vector3 worldFloorSize = floorSize * Constants.TilesPerMeter;
			Vector2 textureScale = new Vector2(worldFloorSize.x / textureSize.x, worldFloorSize.z / textureSize.y);
			Vector2 colorMapScale = new Vector2(worldFloorSize.x / 50.5f, worldFloorSize.z / 50.5f);
			if (Renderer != null)
			{
				Renderer.material.mainTextureScale = textureScale;
				Renderer.material.SetTextureScale("_LumoTex", colorMapScale);
			}
		}

		void UpdateMesh()
		{
			Mesh mesh = new Mesh();
			mesh.vertices = new Vector3[]
			{
			new Vector3(0, 0, 0),
			new Vector3(0, 0, floorSize.z),
			new Vector3(floorSize.x, 0, floorSize.z),
			new Vector3(floorSize.x, 0, 0)
			};
			mesh.triangles = new int[]
			{
			0, 1, 2,
			2, 3, 0
			};

			mesh.uv = new Vector2[]
			{
			new Vector2(0, 0),
			new Vector2(0, 1),
			new Vector2(1, 1),
			new Vector2(1, 0)
			};

			mesh.RecalculateNormals();

			// set the mesh
			MeshFilter filter = GetComponent<MeshFilter>();
			if (filter == null)
			{
				filter = gameObject.AddComponent<MeshFilter>();
			}
			// A new mesh replaces the shared one on each resize.
			filter.sharedMesh = mesh;
		}
	}
}
