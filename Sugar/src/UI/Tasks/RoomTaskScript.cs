/*
 * A pooled task panel for one room task: Create takes an instance from a pool, and Initialize
 * binds it to a controller, adds one pooled objective row per objective, shows the rewards and
 * chooses between the Complete and Show Me buttons. Show Me pans the world camera toward the room
 * and highlights it, while Complete finishes the task and resets the game state. Dispose hands the
 * rows and the panel back to their pools.
 */
using System.Collections.Generic;
using UnityEngine;
using System;
using UnityEngine.UI;
using Sugar.Tasks.RoomTasks;
using Sugar.WorldObjects.Spaces;
using Sugar.Tasks;
using Sugar.WorldObjects;
using Sugar.Common;
using Newtonsoft.Json;

namespace Sugar.UI.Tasks
{
	/*
	The RoomTaskScript gets declared as a prefab in the Resources folder.
	It has 2 jobs:
	1. handle button presses and callbacks for the room task
	2. manage pooling/reticulating objectives as part of the task (room tasks always have multiple objectives)
	*/
	public class RoomTaskScript : TaskScript
	{
		public GameObject ShowMeButton;
		public GameObject CompleteButton;
		/// <summary>
		/// Kept as the room-specific type so its Objectives, ToolData and ParentId stay reachable;
		/// the property below exposes it as the base type.
		/// </summary>
		RoomTaskController taskController;
		
		protected override TaskController TaskController
		{
			get
			{
				return taskController;
			}
		}
		
		private List<RoomObjectiveScript> roomObjectiveList = new List<RoomObjectiveScript>();

		static UIPool<RoomTaskScript> pool = new UIPool<RoomTaskScript>("UI/Tasks/Prefabs/RoomTask");
		public static RoomTaskScript Create(RoomTaskController controller)
		{
			RoomTaskScript scriptInstance = pool.Get();
			scriptInstance.Initialize (controller);
			return scriptInstance;
		}
		
		protected void Initialize(RoomTaskController controller)
		{
			BaseInitialize(controller);
			this.taskController = controller; // Covariance weirdness

			foreach (RoomObjective objective in taskController.Objectives) 
			{
				CreateStandardObjective(objective, Objectives);
			}
			
			RewardContainer.SetActive (true);
			SetRewards (taskController.ToolData.Reward);
			
			// check if the room is complete, and show the Complete button
			// otherwise show the map button
			var complete = true;
			// With zero objectives the flag stays true, so an empty task shows Complete rather
			// than Show Me.
			for (var i = 0; i < taskController.Objectives.Count; i++)
			{
				var objective = taskController.Objectives[i];
				if (!objective.IsComplete)
				{
					complete = false;
					break;
				}
			}
			CompleteButton.SetActive(complete);
			ShowMeButton.SetActive(!complete);

			//Make sure it's enabled (because of pooling)
			gameObject.SetActive (taskController.IsVisible ());
		}

		protected void CreateStandardObjective(RoomObjective objective, GameObject parentContainer)
		{
			// Rows come from their own pool and are tracked in roomObjectiveList so Dispose can
			// release them.
			RoomObjectiveScript script = RoomObjectiveScript.Get(objective, taskController.ParentId);
			roomObjectiveList.Add (script);
			script.gameObject.transform.SetParent (parentContainer.transform, false);
		}
		
		public void ShowMeButtonHandler()
		{
			if (taskController.ToolData.Type == "Room")
			{
				var room = Application.SystemServices.SystemManager.SpacesManager.Find (taskController.ParentId) as SpaceController;
				Vector3 visibleCenter = GetVisibleCenter ();
				Vector3 visibleLeft = GetVisibleLeft ();
				// The world-space vector from the task panel's right edge to the middle of the
				// uncovered screen area, at mid-screen height.
				Vector3 Xoffset = visibleCenter - visibleLeft;
				Vector3 toolCenter = room.RenderedSpace.GetWorldCenter();
				Vector3 toolCameraGoal = toolCenter - Xoffset;
				
				ICamera cam = Application.SystemServices.SceneResources.WorldCamera;
				float initialZoom = cam.Zoom;
				Vector3 initialPosition = cam.Position;
				float distance = (toolCameraGoal - initialPosition).magnitude;
				// Example: zoom 4 and distance 24 give 2 × 2 × √25 = 20 seconds, and the target
				// zoom is 1 + 24/100 = 1.24.
				float travelTime = 2f * Mathf.Sqrt(initialZoom) * Mathf.Pow(distance + 1, 0.5f);
				float zoom = 1f + (distance / 100); 
				Application.SystemServices.SceneResources.WorldCamera.PanTo (toolCameraGoal, travelTime,DG.Tweening.Ease.InOutSine,initialZoom,zoom,0.5f);
				room.Highlight();
			}
		}
		
		public void CompleteButtonHandler()
		{
			Application.SystemServices.SystemManager.TasksManager.CompleteTask(taskController.TaskId);
			Application.SystemServices.GlobalData.GameState.Set("Normal");
			Application.SystemServices.GlobalData.GameSubState.Set("NotSet");
		}
		
		protected Vector3 GetVisibleLeft()
		{
			var canvas = Application.SystemServices.SceneResources.UIManager.TaskCanvas as TaskCanvasScript;
			var width = canvas.TaskPanel.sizeDelta.x;
			// The panel's sizeDelta width is used directly as a screen-pixel x coordinate, so this
			// is the panel's right edge at mid height.
			var midY = Screen.height / 2.0f;
			
			var midLeft = new Vector3(width,midY,0.0f);
			
			var worldMidLeft = Utility.ScreenToGround(midLeft);

			return worldMidLeft;
		}
		
		protected Vector3 GetVisibleCenter()
		{
			Vector3 pivotPos;
			var canvas = Application.SystemServices.SceneResources.UIManager.TaskCanvas as TaskCanvasScript;
			
			var width = canvas.TaskPanel.sizeDelta.x;
			var rightWidth = Screen.width - width;
			
			var midY = Screen.height / 2.0f;
			// Example: a 1920-pixel screen with a 480-pixel panel gives rightWidth 1440 and midX
			// 480 + 720 = 1200.
			var midX = width + rightWidth/2;
			var mid = new Vector3(midX,midY,0.0f);
			
			var worldMid = Utility.ScreenToGround(mid);
			pivotPos = worldMid;
		
			return pivotPos;
			
		}
		
		public void Dispose()
		{
			// Rows are released and the list cleared before pooling, so a reused panel starts
			// empty and does not add rows twice.
			for (int i = 0; i < roomObjectiveList.Count; i++)
			{
				roomObjectiveList[i].Dispose ();
			}
			roomObjectiveList.Clear ();
			this.taskController = null;
			pool.Return (this);
		}
	}
}
