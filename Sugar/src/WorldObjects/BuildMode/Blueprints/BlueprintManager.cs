/*
 * Manages the single blueprint used in build mode. Create builds a BlueprintController sized to
 * the world bounds, attaches a textured ground quad from RenderedBlueprintFactory, and keeps the
 * controller as the current one. TogglePreviewMode swaps every room's rendered object for a
 * preview copy parented under the blueprint object, and later swaps back, tracking the copies in
 * the controller's PreviewObjects list. ApplyChanges, a coroutine on the rendered script, charges
 * the selected room's cost, marks a previewed room as built, then clears the selection. Destroy
 * tears down the room renders and the blueprint object and drops the controller, so Create must
 * run again before BlueprintController is used.
 */
using Sugar.WorldObjects.BuildMode.Blueprints;
using Sugar.WorldObjects.BuildMode.Rooms;
using Sugar.WorldObjects.Worlds;
using UnityEngine;
using Sugar.Common;

namespace Sugar.WorldObjects.BuildMode.Blueprints
{
	public class BlueprintManager
	{
		private BlueprintController blueprintController;
		public BlueprintController BlueprintController
		{
			get
			{
				return blueprintController;
			}

			protected set
			{
				blueprintController = value;
			}
		}
		public RenderedBlueprintFactory RenderedBlueprintFactory { get; protected set; }

		public BlueprintManager()
		{
			RenderedBlueprintFactory = new RenderedBlueprintFactory();
		}

		/// <summary>
		/// Replaces the current controller with a new one; a previous controller is overwritten
		/// here without being destroyed, so callers pair this with Destroy.
		/// </summary>
		public BlueprintController Create(WorldController worldController)
		{
			//Initialize controller
			BlueprintController blueprintController = new BlueprintController(worldController.Bounds);

			//Add Rendered Blueprint
			blueprintController.RenderedBlueprint = RenderedBlueprintFactory.Create(blueprintController);
			// Stored only after the rendered blueprint exists, so the stored controller has its
			// RenderedBlueprint set.
			BlueprintController = blueprintController;

			return blueprintController;
		}
		
		/// <summary>
		/// Reads the controller through the global BuildModeManager rather than this instance's
		/// field. With preview true, each room gets a copy matching its rotation and position, and
		/// the real room object is hidden; with false, the rooms are shown again and every copy is
		/// destroyed.
		/// </summary>
		public void TogglePreviewMode(bool preview)
		{
			BuildModeManager buildModeManager = Application.SystemServices.SystemManager.BuildModeManager;
			BlueprintController blueprintController = buildModeManager.BlueprintManager.BlueprintController;

			if (preview)
			{
				foreach(RoomController controller in buildModeManager.RoomManager.Controllers)
				{
					GameObject room = buildModeManager.RoomManager.RenderedRoomFactory.CreatePreview(controller);
					// Parenting under the blueprint object means destroying that object also
					// removes the copies.
					room.transform.parent = BlueprintController.RenderedObject.UnityGameObject.transform;
					room.transform.rotation = controller.RenderedRoom.UnityGameObject.transform.rotation;

					room.transform.position = controller.RenderedRoom.UnityGameObject.transform.position;
					
					// The real room is hidden rather than destroyed, so the false branch can
					// reactivate it.
					controller.RenderedObject.UnityGameObject.SetActive(false);
					blueprintController.PreviewObjects.Add(room);
				}
			}
			else
			{
				//Activate rooms
				foreach (RoomController controller in buildModeManager.RoomManager.Controllers)
				{
					controller.RenderedObject.UnityGameObject.SetActive(true);
				}

				//Destroy preview objects
				foreach(GameObject gameObject in blueprintController.PreviewObjects)
				{
					Object.Destroy(gameObject);
				}

				// The list is emptied after the destroys so a later preview starts with no stale
				// entries.
				blueprintController.PreviewObjects.Clear();
			}
		}

		public void Destroy()
		{
			//Destroy rendered object
			//Destroy controller
			//Set controller to null
			if (BlueprintController != null)
			{
				// The flag lives on the controller object itself, which outlives the null
				// assignment below for any code still holding it.
				BlueprintController.Destroyed = true;

				//Destroy rooms
				var roomControllers = Application.SystemServices.SystemManager.BuildModeManager.RoomManager.Controllers;
				// Every room's render is destroyed along with the blueprint, though the room
				// controllers themselves stay in RoomManager.
				foreach (RoomController roomController in roomControllers)
				{
					roomController.RenderedRoom.Destroy();
				}

				BlueprintController.RenderedBlueprint.Destroy();
				// Nulling the controller makes repeat calls a no-op through the guard above.
				BlueprintController = null;
			}
		}

		/// <summary>
		/// True only when a room is selected and its space state is exactly "Preview"; ApplyChanges
		/// uses this to decide whether to move the room to "Built".
		/// </summary>
		public bool IsSelectedRoomNew()
		{
			RoomController selectedRoom = BlueprintController.SelectedRoom;
			if (selectedRoom != null && selectedRoom.SpaceController.State.Current == "Preview")
			{
				return true;
			}

			return false;
		}
	}

	/// <summary>
	/// Builds the blueprint's GameObject on the World layer: a flat quad covering the world bounds,
	/// drawn with the build mode texture.
	/// </summary>
	public class RenderedBlueprintFactory
	{
		public RenderedBlueprintScript Create(BlueprintController controller)
		{
			GameObject blueprintObject = new GameObject("Blueprint");
			RenderedBlueprintScript blueprintScript = blueprintObject.AddComponent<RenderedBlueprintScript>();
			blueprintScript.BlueprintController = controller;
			blueprintObject.layer = LayerMask.NameToLayer("World");

			Material material = new Material(Common.Shaders.OrderedUnlitTexture);
			material.mainTexture = Resources.Load<Texture2D>("BuildmodeTexture");
			// The scale equals the bounds in x and z, and the UVs run from 0 to 1, so bounds of 20
			// by 10 repeat the texture 20 times across and 10 times deep.
			material.mainTextureScale = new Vector2(controller.Bounds.x, controller.Bounds.z);
			material.renderQueue = RenderOrders.World;
			
			MeshRenderer renderer = blueprintObject.AddComponent<MeshRenderer>();
			renderer.material = material;

			MeshFilter filter = blueprintObject.AddComponent<MeshFilter>();
			filter.mesh = CreateMesh(controller.Bounds);

			return blueprintScript;
		}

		/// <summary>
		/// Builds a quad in the XZ plane from the origin to the bounds, divided by TilesPerMeter to
		/// turn tile counts into world units.
		/// </summary>
		private Mesh CreateMesh(Vector3 controllerBounds)
		{
			Vector3[] vertices = new Vector3[4];

			Vector2[] uvs = new Vector2[4];

			// Both triangles wind clockwise when seen from above, so in Unity the quad faces
			// upward.
			int[] triangles = new int[]
			{
				0, 1, 2,
				0, 2, 3
			};
			
			vertices[0] = new Vector3(0, 0, 0) / Constants.TilesPerMeter;
			vertices[1] = new Vector3(0, 0, controllerBounds.z) / Constants.TilesPerMeter;
			vertices[2] = new Vector3(controllerBounds.x, 0, controllerBounds.z) / Constants.TilesPerMeter;
			vertices[3] = new Vector3(controllerBounds.x, 0, 0) / Constants.TilesPerMeter;

			uvs[0] = new Vector2(0, 0);
			uvs[1] = new Vector2(0, 1);
			uvs[2] = new Vector2(1, 1);
			uvs[3] = new Vector2(1, 0);

			Mesh mesh = new Mesh()
			{
				vertices = vertices,
				uv = uvs,
				triangles = triangles
			};
			mesh.RecalculateNormals();
			mesh.RecalculateBounds();

			return mesh;
		}
	}

	public class RenderedBlueprintScript : RenderedObjectScript
	{
		public BlueprintController BlueprintController { get; set; }

		public override BaseController Controller
		{
			get
			{
				return this.BlueprintController;
			}
		}
		public void Destroy()
		{
			// Calls Unity's static Destroy on the whole GameObject, which also removes the preview
			// room copies parented under it.
			Destroy(this.gameObject);
		}

		/// <summary>
		/// Coroutine. The cost is deducted from Bank1 for any selected room, whether new or
		/// existing, and the selection is cleared even when nothing was selected.
		/// </summary>
		public System.Collections.IEnumerator ApplyChanges()
		{
			BuildModeManager buildModeManager = Application.SystemServices.SystemManager.BuildModeManager;
			RoomController selectedRoom = BlueprintController.SelectedRoom;
			if (selectedRoom != null)
			{
				int cost = selectedRoom.Cost;

				if (buildModeManager.BlueprintManager.IsSelectedRoomNew())
				{
					selectedRoom.SpaceController.State.Set("Built");
				}

				Application.SystemServices.GlobalData.Bank1.Balance -= cost;

				buildModeManager.RoomManager.ApplyChanges(selectedRoom);
			}

			buildModeManager.RoomManager.DeselectRoom();

			// Waits for the next fixed update, so the coffer is placed after a physics step has
			// seen the room changes.
			yield return new WaitForFixedUpdate();
			Application.SystemServices.SystemManager.CofferManager.PositionCofferInValidLocation();
		}
	}
}
