/*
 * Keeps doors at height zero before the usual 2D placement, and marks the wall for update after
 * each move and after a snap back, replacing the default sound.
 */
using UnityEngine;
using Sugar.WorldObjects.Walls;


namespace Sugar.WorldObjects.Items {
  public class DraggableDoorScript : DraggableObject2DScript {
    public ItemController DoorItemController { get; set; }

    public WallController WallController { get; set; }

    protected override void HandleNewPosition(Vector3 newPosition) {
      trueWorldPosition.y = 0;
      newPosition.y = 0;

      base.HandleNewPosition(newPosition);

      WallController.RenderedWall.UpdateNeeded();
    }

    protected override void SnappedBack() {
      WallController.RenderedWall.UpdateNeeded();
    }
  }
}
