using System.Collections.Generic;
using Sugar.WorldObjects.BuildMode.Rooms;
using UnityEngine;

namespace Sugar.WorldObjects.BuildMode.Blueprints
{
	/// <summary>
	/// The build-mode plan laid over the world: it holds an editable room for every space and the one room
	/// being edited, whose selection opens the room construction panel.
	/// </summary>
	public class BlueprintController : BaseController
	{
		public RenderedBlueprintScript RenderedBlueprint
		{
			get { return RenderedObject as RenderedBlueprintScript; }
			set { RenderedObject = value; }
		}

		public RoomController SelectedRoom { get; private set; }

		/// <summary>
		/// The stand-in rooms shown while previewing.
		/// </summary>
		public List<GameObject> PreviewObjects { get; private set; }

		public bool WallsCollapsed { get; set; }

		/// <summary>
		/// Bounds are the world's, in tiles.
		/// </summary>
		public BlueprintController(Vector3 bounds)
		{
			Bounds = bounds;
			PreviewObjects = new List<GameObject>();
		}

		/// <summary>
		/// Lines the blueprint up with the world and makes a room for every space, parented here.
		/// </summary>
		public void CreateChildren()
		{
			var systemManager = Application.SystemServices.SystemManager;
			var world = systemManager.WorldsManager.WorldController.RenderedObject.UnityGameObject.transform;
			RenderedBlueprint.transform.position = world.position;
			RenderedBlueprint.transform.rotation = world.rotation;

			var roomManager = systemManager.BuildModeManager.RoomManager;
			foreach (var space in systemManager.SpacesManager.Controllers)
			{
				roomManager.Create(space).Parent = this;
			}
		}

		public void SelectRoom(RoomController room)
		{
			SelectedRoom = room;
			State.Set("Build");
			Application.SystemServices.GlobalData.GameSubState.Set("Build");
		}

		public void DeselectRoom()
		{
			SelectedRoom = null;
		}
	}
}
