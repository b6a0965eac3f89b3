/*
 * Dragged items can move onto a new parent found under their position before the usual 2D validity
 * handling runs.
 */
using UnityEngine;
using Sugar.Common;


namespace Sugar.WorldObjects.Items {
  public class DraggableItemScript : DraggableObject2DScript {
    protected override void HandleNewPosition(Vector3 newPosition) {
      // Disable all colliders on this object and its children.
      Collider[] colliders = gameObject.GetComponentsInChildren<Collider>();
      foreach (Collider collider in colliders) {
        collider.enabled = false;
      }

      // The search runs while this item's colliders are off, so they take no part in it.
      BaseController newPositionParent = FindNewParent(newPosition);

      foreach (Collider collider in colliders) {
        collider.enabled = true;
      }

      // Reparents only for a different non-null parent; delivery or accept items that are not
      // destroyed then recheck task completion.
      if (newPositionParent != null && newPositionParent != RenderedObject.Controller.Parent) {
        ChangeParent(newPositionParent);
        var controller = RenderedObject.Controller as ItemController;
        if (controller != null) {
          string state = controller.State.Current;
          if (!controller.Destroyed && (state == "Delivery" || state == "Accept")) {
            controller.CheckForFutureTaskCompletion();
          }
        }
      }

      // The base method snaps from trueWorldPosition, which ChangeParent has already moved onto
      // the new parent's plane.
      base.HandleNewPosition(newPosition);
    }

    protected BaseController FindNewParent(Vector3 worldPosition) {
      return Utility.FindNewParent(RenderedObject2D.Object2DController, worldPosition);
    }
  }
}
