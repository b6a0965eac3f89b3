/*
 * Models a space in the world, keeping its walls, floor and items as children and saving itself
 * through SpaceRuntime. Redraw sizes each wall by its compass direction, places it on the matching
 * edge of the shape and resizes the floor. When the space's state becomes "Built", it creates and
 * starts its room tasks and subscribes to each task's completion. Each completion counts a
 * finished task and rechecks general tasks and NPC requirements. Highlight plays a temporary
 * flashing overlay on the floor.
 */
using Newtonsoft.Json;
using System.Collections.Generic;
using UnityEngine;
using Sugar.WorldObjects.Walls;
using Sugar.WorldObjects.Floors;
using Sugar.AbstractObjects;
using Sugar.AbstractObjects.Timers;
using Sugar.WorldObjects.Items;
using Sugar.Commands;
using Sugar.Common;
using DG.Tweening;
using Sugar.Tasks.RoomTasks;
using System.Linq;

namespace Sugar.WorldObjects.Spaces
{
	public class SpaceController : BaseController, IGameData<SpaceRuntime>
	{
		/// <summary>
		/// Starts empty, and the Name setter ignores null, so Name is never null.
		/// </summary>
		private string name = string.Empty;
		/// <summary>
		/// Set while a highlight tween runs, so a second Highlight call does nothing until the
		/// first one finishes.
		/// </summary>
		private bool highlightInProgress;
		private bool room;
		private int completedTasks;
		private long deliveryTime;

		public List<ItemController> Items { get; set; }

		public bool Room
		{
			get { return room; }
			set { room = value; }
		}

		public int CompletedTasks
		{
			get { return completedTasks; }
			set { completedTasks = value; }
		}

		public string Name
		{
			get { return name; }
			// Null assignments are ignored and the previous name is kept.
			set { if (value != null) name = value; }
		}
		public List<WallController> Walls { get; set; }

		public FloorController Floor { get; set; }

		public ShapeRuntime Shape { get; set; }

		public long DeliveryTime
		{
			get { return deliveryTime; }
			set { deliveryTime = value; }
		}

		public ITimer DeliveryTimer { get; set; }

		public RenderedSpaceScript RenderedSpace
		{
			get { return RenderedObject as RenderedSpaceScript; }
			set { RenderedObject = value; }
		}

		public ITimerCommand DeliveryTimerExpiredCommand { get; set; }

		private void InitializeProperties()
		{
			Name = string.Empty;
			DeliveryTime = 0;
			Room = false;
			Shape = new ShapeRuntime();
		}

		public SpaceController()
		{
			InitializeProperties();
			DeliveryTimerExpiredCommand = new TimerCommand();
		}

		public SpaceController(SpaceRuntime data)
			: this()
		{
			SetData(data);
		}

		public SpaceRuntime GetData()
		{
			SpaceRuntime data = new SpaceRuntime();
			data.Id = Id;
			// The parent fields keep their defaults when the space has no parent.
			if (Parent != null)
			{
				data.ParentId = Parent.Id;
				data.ParentType = Parent.StorageClass;
			}
			data.Name = Name;
			data.LocalPosition = RenderedObject.LocalPosition;
			data.LocalOrientation = RenderedSpace.LocalOrientation;
			data.CompletedTasks = CompletedTasks;
			// The floor is saved only if it implements IGameData<FloorRuntime>; with no floor,
			// Floor and FloorId are left unset.
			var floorData = Floor as IGameData<FloorRuntime>;
			if (floorData != null)
			{
				data.Floor = floorData.GetData();
				data.FloorId = data.Floor.Id;
			}
			data.Shape = Shape;
			data.ShapeId = Shape.Id;
			data.State = this.State.Current;
			if (DeliveryTimer != null)
			{
				// Only the timer's current value is saved, and only when a delivery timer exists.
				data.TimerState = ((Timer)DeliveryTimer).Current;
			}
			return data;
		}

		public void SetData(SpaceRuntime data)
		{
			if (data != null)
			{
				// When a timer manager is available, the timer is recreated from the saved state
				// using the DeliveryTime already on this instance.
				var timerManager = Application.SystemServices.SystemManager.TimerManager;
				if (timerManager != null)
				{
					DeliveryTimer =
						timerManager.CreateTimer(DeliveryTime, DeliveryTimerExpiredCommand, data.TimerState);
				}
				ParentId = data.ParentId;
				ParentType = data.ParentType;
				CompletedTasks = data.CompletedTasks;
				Id = data.Id;
				Name = data.Name;
				Shape = data.Shape;
				this.State.Initialize(data.State);
				// Interaction state always restarts as "NotSelected", whatever the saved data
				// holds.
				InteractiveState.Initialize("NotSelected");
			}
		}

		public override void AddChild(BaseController child)
		{
			if (child != null)
			{
				// Walls and items are added once each; a floor child replaces any current floor,
				// and other child types are ignored.
				if (child is WallController && !Walls.Contains(child as WallController))
				{
					Walls.Add(child as WallController);
				}
				else if (child is FloorController)
				{
					Floor = child as FloorController;
				}
				else if (child is ItemController && !Items.Contains(child as ItemController))
				{
					Items.Add(child as ItemController);
				}
			}
		}

		public override void RemoveChild(BaseController child)
		{
			if (child != null)
			{
				if (child is WallController)
				{
					Walls.Remove(child as WallController);
				}
				else if (child is FloorController)
				{
					// Any floor child clears the floor, without checking that it is the current
					// one.
					Floor = null;
				}
				else if (child is ItemController)
				{
					Items.Remove(child as ItemController);
				}
			}
		}

		public void RaiseWalls()
		{
			foreach (WallController wall in Walls)
			{
				wall.Raise();
			}
		}

		public void CollapseWalls()
		{
			foreach (WallController wall in Walls)
			{
				wall.Collapse();
			}
		}

		public void Redraw()
		{
			var width = Shape.Width;
			// Shape.Height is used as the depth along local z.
			var depth = Shape.Height;
			RenderedSpace.UpdateCollider();

			foreach (WallController wall in Walls)
			{
				// North and south walls span the width and east and west walls the depth;
				// direction matching ignores case, and walls with other directions keep their
				// length.
				switch (wall.Direction.ToLower())
				{
					case "s":
					case "n":
						wall.SetLength(width);
						break;
					case "w":
					case "e":
						wall.SetLength(depth);
						break;
				}
			}
			// Walls are positioned only after their lengths are set, and the floor is resized
			// last.
			positionWalls();
			UpdateFloor(width, depth);
		}

		/// <summary>
		/// Places each wall at the midpoint of its edge. For a 4 by 6 shape: south at (2,0,0),
		/// north at (2,0,6), east at (4,0,3), west at (0,0,3).
		/// </summary>
		private void positionWalls()
		{
			var width = Shape.Width;
			var halfWidth = width/2f;
			var depth = Shape.Height;
			var halfDepth = depth/2f;
			foreach (var wall in Walls)
			{
				var wallGameObject = wall.RenderedObject.UnityGameObject;
				switch (wall.Direction.ToLower())
				{
					case "s":
						wallGameObject.transform.localPosition = new Vector3(halfWidth, 0, 0);
						break;
					case "n":
						wallGameObject.transform.localPosition = new Vector3(halfWidth, 0, depth);
						break;
					case "e":
						wallGameObject.transform.localPosition = new Vector3(width, 0, halfDepth);
						break;
					case "w":
						wallGameObject.transform.localPosition = new Vector3(0, 0, halfDepth);
						break;
				}
			}
		}

		private void UpdateFloor(float width, float depth)
		{
			Floor.RenderedFloor.SetSize(new Vector3(width, 0, depth));
			// The floor's shape starts at the space's local origin and matches the rectangle the
			// walls enclose.
			Floor.Shape = new ShapeRuntime(0, 0, width, depth);
		}

		protected override void NewStateEnteredHandler(object sender)
		{
			switch (this.State.Current)
			{
				case "Preview":
					break;
				case "Built":

                    // Completion handlers are attached to all new room tasks before any task's
                    // StartedCommand runs.
                    List<RoomTaskController> roomTasks = Application.SystemServices.SystemManager.TasksManager.CreateRoomTasks(this);
                    roomTasks.ForEach(t => { t.CompletedCommand.AddHandler(TaskCompletedHandler); });
                    roomTasks.ForEach(t => t.StartedCommand.Execute());
                    Application.SystemServices.SystemManager.TasksManager.ActivateGeneralTasks(this, Tasks.ActivationStage.Yes);
                    // General tasks are then checked with the space's name as the room type.
                    var args = new Tasks.GeneralTasks.GeneralObjectiveEvalArgs();
                    args.RoomType = Name;
                    Application.SystemServices.SystemManager.TasksManager.CheckForGeneralTaskCompletion(args);
                    Application.SystemServices.SystemManager.NpcManager.CheckRequiredTasks(this);
                    break;
			}
		}

		public void TaskCompletedHandler(object sender)
		{
            // Each completed room task adds one and activates general tasks at the Completed stage
            // before NPC requirements are rechecked.
            IncrementCompletedTasksBy(1);
            Application.SystemServices.SystemManager.NpcManager.CheckRequiredTasks(this);
		}

		private void IncrementCompletedTasksBy(int value = 1)
		{
			completedTasks += value;
			Application.SystemServices.SystemManager.TasksManager.ActivateGeneralTasks(this, Tasks.ActivationStage.Completed);
		}

		public void Highlight()
		{
			if (!highlightInProgress)
			{
				highlightInProgress = true;
				// The overlay is a child of the floor's object, placed at its origin. It is sized
				// to the floor bounds in meters and drawn with the floor highlight shader and
				// render order.
				GameObject highlight = new GameObject("Highlight");
				highlight.transform.SetParent(Floor.RenderedFloor.UnityGameObject.transform);
				highlight.transform.localPosition = new Vector3(0, 0, 0);
				highlight.transform.localRotation = Quaternion.identity;
				MeshRenderer meshRenderer = highlight.AddComponent<MeshRenderer>();
				meshRenderer.material = new Material(Shaders.FloorHighlight);
				meshRenderer.material.renderQueue = RenderOrders.FloorHighlight;
				Utility.AddMesh(highlight, Constants.ToMeters(Floor.Bounds.x),
					Constants.ToMeters(Floor.Bounds.z));


				string transparencyString = "_Transparency";
				meshRenderer.material.SetFloat(transparencyString, 0);
				// Transparency tweens from 0 to 1 in 0.5 s and yoyos for 6 loops, so it rises and
				// falls three times over 3 s. On completion the overlay is destroyed and the flag
				// is cleared.
				DOTween.To(() =>meshRenderer.material.GetFloat(transparencyString), x =>meshRenderer.material.SetFloat(transparencyString, x), 1f, .5f)
					.SetLoops(6, LoopType.Yoyo)
					.SetEase(Ease.Linear)
					.OnComplete(() =>
					{
						UnityEngine.Object.Destroy(highlight);
						highlightInProgress = false;

					});
			}
		}

		public override string ToString()
		{
			return Name;
		}
	}
}
