/*
 * Drag behaviour for camps: each new position is checked against the parent grid bounds and for
 * collisions. The camp is flagged invalid when it collides or leaves the grid, though in the
 * "Tool" game state leaving the grid is allowed.
 */
using UnityEngine;
using static Sugar.Common.Rectangle;
using Sugar.WorldObjects.Camps;


namespace Sugar.WorldObjects.Items {
  public class DraggableCampScript : DraggableObjectScript {
    public RenderedCampScript RenderedCamp { get; set; }

    public override IRenderedObject RenderedObject {
      get { return RenderedCamp; }
    }

    private Bounds oldBounds;

    protected override void HandleNewPosition(Vector3 newPosition) {
      // The transform follows trueWorldPosition snapped to the grid; newPosition is used only for
      // the bounds probe.
      transform.position = SnapToParentGrid(trueWorldPosition);

      var boundsCheck = CheckParentLocalGrid(newPosition);

      bool colliding = (RenderedCamp.InvalidLocationCheck.CheckForCollision(transform.position, null) != null);
      bool validPosition = (boundsCheck == BoundsCheck.Inside || Application.SystemServices.GlobalData.GameState.Current == "Tool");
      bool invalid = colliding || !validPosition;

      LocationValid = !invalid;
      RenderedCamp.SetInvalidLocationFlag(invalid);
    }

    protected override void StartDragging() {
      base.StartDragging();
      // Marks the camp valid before any move, so a release on an invalid spot always snaps back.
      HasBeenValid = true;
      oldBounds = GetComponent<BoxCollider>().bounds;
    }

    protected override void StopDragging() {
      base.StopDragging();
      // Navigation is queued for both the area left behind and the new one.
      Application.SystemServices.NavManager.QueueUpdate(oldBounds);
      Application.SystemServices.NavManager.QueueUpdate(gameObject);
      RenderedCamp.SetInvalidLocationFlag(!LocationValid);
    }
  }
}
