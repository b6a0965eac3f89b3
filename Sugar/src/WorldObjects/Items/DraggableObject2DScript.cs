/*
 * Drag behaviour shared by 2D items. Presses and drags go to the forward callbacks when they are
 * set, except for coffers; otherwise the base drag logic runs. Validity and the has-been-valid
 * flag are stored on the rendered 2D object, and CheckValidity recomputes validity at drag start,
 * on each move and at drag end. A snap back restores the rendered object's last good rotation and
 * local position.
 */
using System;
using UnityEngine;
using static Sugar.Common.Rectangle;
using Sugar.WorldObjects.Items.Specialty;


namespace Sugar.WorldObjects.Items {
  // Specific script for 2D items.
  public class DraggableObject2DScript : DraggableObjectScript {
    private Bounds oldBounds;

    public Action<Vector2> ForwardOnDrag { get; set; }

    public Action<bool> ForwardOnPress { get; set; }

    public IRenderedObject2D RenderedObject2D { get; set; }

    /// <summary>
    /// Stored on the rendered object, so the base class's setting of hasBeenValid does not happen
    /// here.
    /// </summary>
    public override bool LocationValid {
      get { return RenderedObject2D.LocationValid(); }
      set { RenderedObject2D.SetLocationValid(value); }
    }

    public override bool HasBeenValid {
      get { return RenderedObject2D.HasHadValidLocation(); }
      set { RenderedObject2D.SetHasHadValidLocation(value); }
    }

    public override IRenderedObject RenderedObject {
      get { return RenderedObject2D; }
    }

    public override bool IsDragging {
      get { return isDragging; }

      protected set { isDragging = value; }
    }

    /// <summary>
    /// Without forwarding, only Object2DController items that can be dragged take the press, and
    /// each such press also makes the item the selected item.
    /// </summary>
    protected override void HandlePress(bool isDown) {
      if (!(RenderedObject2D.Controller is CofferController) && ForwardOnPress != null) {
        ForwardOnPress(isDown);
      }
      else {
        var item2dController = RenderedObject2D.Controller as Object2DController;
        if (item2dController != null && item2dController.CanDrag()) {
          base.HandlePress(isDown);
          Application.SystemServices.GlobalData.SetSelectedItem(item2dController);
        }
      }
    }

    protected override void HandleDrag(Vector2 delta) {
      if (!(RenderedObject2D.Controller is CofferController) && ForwardOnDrag != null) {
        ForwardOnDrag(delta);
      }
      else {
        base.HandleDrag(delta);
      }
    }

    /// <summary>
    /// Validity comes from CheckValidity. The parent grid bounds check only moves the test object;
    /// its result does not change the flag that is applied.
    /// </summary>
    protected override void HandleNewPosition(Vector3 newPosition) {
      // Derived from trueWorldPosition rather than newPosition, so a parent change made just
      // before this call is reflected.
      transform.position = SnapToParentGrid(trueWorldPosition);

      RenderedObject2D.CheckValidity(false);

      CheckParentLocalGrid(newPosition);

      RenderedObject2D.SetInvalidLocationFlag(!LocationValid);
    }

    protected System.Collections.Generic.List<IRenderedObject> GenerateCollisionTestList() {
      return RenderedObject2D.InvalidLocationCheck.GenerateCollisionTestList();
    }

    protected override void StartDragging() {
      base.StartDragging();
      RenderedObject2D.CheckValidity(false);
      // An item that starts the drag in an invalid spot gets HasBeenValid false, so releasing it
      // somewhere invalid leaves it there.
      HasBeenValid = LocationValid;

      oldBounds = GetComponent<BoxCollider>().bounds;
    }

    protected override void StopDragging() {
      // The base stop snaps back first, so the validity recheck and shader update describe the
      // final spot.
      base.StopDragging();

      RenderedObject2D.CheckValidity(false);
      RenderedObject2D.UpdateShaderState();

      Application.SystemServices.NavManager.QueueUpdate(oldBounds);
      Application.SystemServices.NavManager.QueueUpdate(gameObject);
    }

    protected override void SnapIfInvalid() {
      if (!LocationValid && HasBeenValid) {
        // Rotation and position come from the rendered object's own last good values, not
        // lastGoodWorldPosition.
        ChangeParent(lastGoodPositionsParent);
        RenderedObject2D.SetLocalOrientation(RenderedObject2D.GetLastGoodRotation());
        RenderedObject2D.LocalPosition = RenderedObject2D.GetLastGoodPosition();
        LocationValid = true;
        SnappedBack();
      }
    }
  }
}
