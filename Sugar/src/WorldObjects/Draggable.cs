/*
 * Turns pointer presses and drags on a Unity object into a drag protocol for its owner. A press
 * records the start positions. Drag deltas then accumulate until they pass a threshold, after
 * which dragging begins: each delta becomes a world offset on the parent's local grid, is snapped,
 * and is reported through OnDragMove, whose result records the last valid spot. Release ends the
 * drag, reports through OnDragStop and, when asked, replays a move back to the last valid snapped
 * position. The global input manager's DraggingObject is set for the length of a drag.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using Sugar;
using Sugar.WorldObjects.Floors;
using Sugar.WorldObjects.BuildMode.Rooms;

namespace Sugar.WorldObjects
{
	public class Draggable : MonoBehaviour, IDragHandler, IPointerDownHandler, IPointerUpHandler
	{
		public bool IsTracking = false;
		public bool IsDragging = false;
		bool restingInvalid = false; //If object has been placed but remains in invalid indicates invalide resting status
		public BaseController Parent { get; set; }
		/// <summary>
		/// This object's transform supplies the start position, so it must be set before the first
		/// press.
		/// </summary>
		public GameObject MoveObject = null;

		/// <summary>
		/// Multiplies every screen delta before the threshold check and the movement math.
		/// </summary>
		public float MoveFactor = 1.0f;

		/// <summary>
		/// Compared against the accumulated drag length divided by 256, so dragging starts at
		/// 256/44, about 5.8 screen units of movement.
		/// </summary>
		private float dragThreshold = 1.0f / 44;
		private Vector2 dragAmount = Vector2.zero;
		private Vector3 startPosition;
		private Vector3 startPositionSnapped;
		private Vector3 lastPosition;
		private Vector3 lastPositionSnapped;
		private Vector3 lastGoodWorldPosition;
		private Vector3 lastGoodSnappedPosition;
		private bool validLocation;
		/// <summary>
		/// Unsnapped position built from the sum of world deltas; snapping is applied to a copy so
		/// motion within a cell is not lost between events.
		/// </summary>
		private Vector3 trueWorldPosition = Vector3.zero;

		public DragPress OnDragPress { get; set; }
		public DragStart OnDragStart { get; set; }
		public DragMove OnDragMove { get; set; }
		public DragStop OnDragStop { get; set; }

		/// <summary>
		/// Called instead of OnDragStop when a drag is cut off from outside.
		/// </summary>
		public Action<bool> OnForceStopDrag;
		public class DragPositionArgs
		{
			public Vector3 WorldPosition { get; set; }
			public Vector3 SnappedPosition { get; set; }
			public Vector3 StartPosition { get; set; }
			public Vector3 StartPositionSnapped { get; set; }
		}

		public class DragPressArgs
		{
			public bool Down { get; set; }
		}

		public class DragStartArgs
		{

		}

		public class DragMoveArgs : DragPositionArgs
		{
			public Vector3 ChangeSnapped { get; set; }
			/// <summary>
			/// True only on the move StopDragging sends to return the object to its last valid
			/// position.
			/// </summary>
			public bool IsSnapBack { get; set; }
		}

		public class DragMoveResult
		{
			public bool ValidLocation { get; set; }
			/// <summary>
			/// When true, the move's validity is not recorded as the current location state, though
			/// a valid result still updates the last good position.
			/// </summary>
			public bool NoMove { get; set; }
		}

		public class DragStopArgs : DragPositionArgs
		{
			public Vector3 LastGoodWorldPosition { get; set; }
			public Vector3 LastGoodSnappedPosition { get; set; }
			public bool ValidLocation { get; set; }
		}

		public class DragStopResult
		{
			public bool SnapBack { get; set; }
		}

		public delegate DragMoveResult DragMove(DragMoveArgs args);
		public delegate void DragPress(DragPressArgs args);
		public delegate void DragStart(DragStartArgs args);
		public delegate DragStopResult DragStop(DragStopArgs args);

		public bool RestingInvalid
		{
			get { return restingInvalid; }
			set { restingInvalid = value; }
		}

		public void OnPointerUp(PointerEventData eventData)
		{
			HandlePress(false);
		}

		public void OnPointerDown(PointerEventData eventData)
		{
			HandlePress(true);
		}

		/// <summary>
		/// On down, all start and last positions are reset from MoveObject; on up, any drag in
		/// progress ends. Both cases clear the accumulated drag and notify OnDragPress, which in
		/// the up case comes after StopDragging.
		/// </summary>
		public void HandlePress(bool isDown)
		{
			if (isDown)
			{
				IsTracking = true;
				// Use the position of the actual MoveObject
				startPosition = MoveObject.transform.position;
				trueWorldPosition = MoveObject.transform.position;
				startPositionSnapped = SnapToParentGrid(startPosition);
				lastPosition = startPosition;
				lastPositionSnapped = startPositionSnapped;
				// The start counts as a good position, so snapping back after a drag that was
				// invalid throughout returns the object to where it began.
				lastGoodSnappedPosition = startPositionSnapped;
				lastGoodWorldPosition = MoveObject.transform.position;
			}
			else
			{
				IsTracking = false;
				if (IsDragging)
				{
					// A press released before the threshold was reached only stops tracking.
					StopDragging();
				}
			}
			dragAmount = Vector2.zero;

			if (OnDragPress != null)
			{
				OnDragPress(new DragPressArgs() { Down = isDown });
			}
		}

		/// <summary>
		/// Tracking ends here, so later deltas skip the threshold check and go straight to
		/// movement.
		/// </summary>
		void StartDragging()
		{
			IsTracking = false;
			IsDragging = true;
			
			trueWorldPosition = MoveObject.transform.position;
			
			Application.SystemServices.SceneResources.InputManagerScript.DraggingObject = gameObject;

			if (OnDragStart != null)
			{
				OnDragStart(new DragStartArgs());
			}
		}

		/// <summary>
		/// Ends tracking and dragging without calling OnDragStop or snapping back; the flag is
		/// passed unchanged to OnForceStopDrag.
		/// </summary>
		public void ForceStopDragging(bool maximumExceeded)
		{
			IsTracking = false;
			IsDragging = false;
			
			Application.SystemServices.SceneResources.InputManagerScript.DraggingObject = null;

			if (OnForceStopDrag != null)
			{
				OnForceStopDrag(maximumExceeded);
			}
		}

		void StopDragging()
		{
			IsDragging = false;
			
			Application.SystemServices.SceneResources.InputManagerScript.DraggingObject = null;

			var args = new DragStopArgs
			{
				StartPosition = startPosition,
				StartPositionSnapped = startPositionSnapped,
				ValidLocation = validLocation,
				LastGoodWorldPosition = lastGoodWorldPosition,
				LastGoodSnappedPosition = lastGoodSnappedPosition
			};
			if (OnDragStop != null)
			{
				var result = OnDragStop(args);
				// A snap back requested by the handler is skipped while RestingInvalid is set,
				// which leaves the object where it was put.
				if (result.SnapBack && !RestingInvalid)
				{
					if (OnDragMove != null)
					{
						// Offset from the cell the object currently snaps to back to the last good
						// cell; snapped at (3,0,5) with last good (1,0,5) gives (-2,0,0).
						var snapChange = lastGoodSnappedPosition - SnapToParentGrid(trueWorldPosition);
						var moveArgs = new DragMoveArgs
						{
							WorldPosition = lastGoodWorldPosition,
							ChangeSnapped = snapChange,
							SnappedPosition = lastGoodSnappedPosition,
							StartPosition = startPosition,
							StartPositionSnapped = startPositionSnapped,
							IsSnapBack = true
						};
						OnDragMove(moveArgs);
					}
				}
			}
		}

		/// <summary>
		/// Records the pointer position with the input manager before handling the delta.
		/// </summary>
		public void OnDrag(PointerEventData data)
		{
			Vector2 delta = data.delta;
			Application.SystemServices.SceneResources.InputManagerScript.LastDragPosition = data.position;
			HandleDrag(delta);
		}

		public void HandleDrag(Vector2 delta)
		{
			delta *= MoveFactor;
			if (IsTracking)
			{
				dragAmount += delta;
				if (dragAmount.magnitude/256f >= dragThreshold)
				{
					StartDragging();
					// The whole accumulated motion replaces this event's delta, so the object
					// catches up with the pointer on the first dragging frame.
					delta = dragAmount;
				}
			}

			if (IsDragging)
			{
				// Movement is projected onto the plane given by the parent grid's normal.
				Vector3 normal = Parent.RenderedObject.LocalGrid.LocalMovementNormal;
				Vector3 change = Application.SystemServices.SceneResources.WorldCamera.ScreenDeltaToWorldDelta(delta, normal);
				
				trueWorldPosition += change;

				Vector3 snappedPosition = SnapToParentGrid(trueWorldPosition);
				// The change is measured against the previous event's snapped cell, so it is zero
				// for moves inside one cell.
				Vector3 changeSnapped = snappedPosition - lastPositionSnapped;

				lastPosition = trueWorldPosition;
				lastPositionSnapped = snappedPosition;

				if (OnDragMove != null)
				{
					var args = new DragMoveArgs
					{
						WorldPosition = trueWorldPosition,
						ChangeSnapped = changeSnapped,
						SnappedPosition = snappedPosition,
						StartPosition = startPosition,
						StartPositionSnapped = startPositionSnapped
					};
					var result = OnDragMove(args);
					// Only valid results move the fallback position used for snap back, and they
					// also clear RestingInvalid.
					if (result.ValidLocation)
					{
						lastGoodWorldPosition = trueWorldPosition;
						lastGoodSnappedPosition = snappedPosition;
						//Object was placed and moved in valid location Clear out restingInvalid
						RestingInvalid = false;
					}
					if (!result.NoMove)
					{
						validLocation = result.ValidLocation;
					}
				}
			}
		}

		Vector3 SnapToParentGrid(Vector3 position)
		{
			return SnapToParentGrid(Parent, position);
		}

		/// <summary>
		/// Makes a round trip through the parent grid's local space, snapping to a step of 1 there,
		/// so the result lands on the grid whatever its rotation or offset.
		/// </summary>
		public static Vector3 SnapToParentGrid(BaseController parent, Vector3 position)
		{
			var grid = parent.RenderedObject.LocalGrid;
			var localPos = grid.ToLocalPosition(position);
			var snappedLocalPos = grid.SnapToGrid(localPos, 1);
			var snappedWorldPos = grid.ToWorldPosition(snappedLocalPos);
			return snappedWorldPos;
		}
	}
}
