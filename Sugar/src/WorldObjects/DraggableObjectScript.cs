/*
 * Turns pointer input into a drag of a world object. A press starts tracking, and movement
 * accumulates until it passes a threshold; after that the object follows the pointer across its
 * parent's movement plane, snapping to that parent's grid. The unsnapped position is kept in
 * trueWorldPosition, and each valid position is remembered with its parent so that a release on an
 * invalid spot can snap back. Subclasses override HandleNewPosition to decide validity and parent
 * changes. While a drag lasts, a probe object with a copied box collider tests bounds and
 * collisions.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using Sugar.Common;


namespace Sugar.WorldObjects {
  public class DraggableObjectScript : MonoBehaviour, IDragHandler, IPointerDownHandler, IPointerUpHandler {
    /// <summary>
    /// Compared with the accumulated pointer movement divided by 256; the default is 1/44, so about
    /// 5.8 pixels of movement start a drag.
    /// </summary>
    public float dragThreshold = 0.022727273f;

    protected bool isDragging;

    protected bool isTracking;

    protected Vector2 dragAmount;

    /// <summary>
    /// Exists only between StartDragging and StopDragging; CheckForCollision and
    /// CheckParentLocalGrid move it to probe a position, so they need an active drag.
    /// </summary>
    protected GameObject testGameObject;
    protected BoxCollider testCollider;

    protected Vector3 lastGoodWorldPosition;
    /// <summary>
    /// Collects every drag delta without snapping, while the transform shows its grid-snapped
    /// version; reset to zero when a drag ends.
    /// </summary>
    protected Vector3 trueWorldPosition = Vector3.zero;
    protected BaseController lastGoodPositionsParent;
    private bool locationValid = false;
    /// <summary>
    /// Set true by the LocationValid setter and never cleared there; only the HasBeenValid setter
    /// resets it.
    /// </summary>
    private bool hasBeenValid;
    private Action<DraggableObjectScript> draggingEvent;
    private Action<DraggableObjectScript> beginDraggingEvent;
    private Action<DraggableObjectScript> endDraggingEvent;

    public virtual IRenderedObject RenderedObject { get; set; }

    public BaseController CollisionTarget { get; protected set; }

    public event Action<DraggableObjectScript> DraggingEvent {
      add { draggingEvent += value; }
      remove { draggingEvent -= value; }
    }

    public event Action<DraggableObjectScript> BeginDraggingEvent {
      add { beginDraggingEvent += value; }
      remove { beginDraggingEvent -= value; }
    }

    public event Action<DraggableObjectScript> EndDraggingEvent {
      add { endDraggingEvent += value; }
      remove { endDraggingEvent -= value; }
    }

    public virtual bool IsDragging {
      get { return isDragging; }

      protected set { isDragging = value; }
    }

    public float DragThreshold {
      get { return dragThreshold; }
      set { dragThreshold = value; }
    }

    public virtual bool LocationValid {
      get { return locationValid; }
      set {
        locationValid = value;

        if (locationValid) {
          hasBeenValid = true;
        }
      }
    }

    public virtual bool HasBeenValid {
      get { return hasBeenValid; }
      set { hasBeenValid = value; }
    }

    public void OnPointerUp(PointerEventData eventData) {
      HandlePress(false);
    }

    public void OnPointerDown(PointerEventData eventData) {
      HandlePress(true);
    }

    /// <summary>
    /// Does nothing when the controller refuses drags. On release, a press that never passed the
    /// threshold is simply dropped, and an active drag is ended.
    /// </summary>
    protected virtual void HandlePress(bool isDown) {
      if (RenderedObject.Controller.CanDrag()) {
        if (isDown) {
          StartTrackingDrag();
        }
        else {
          if (isTracking) {
            isTracking = false;
            dragAmount = Vector2.zero;
          }

          if (isDragging) {
            StopDragging();
          }
        }
      }
    }

    /// <summary>
    /// Moves the stacking grid from the old parent to the new one, then projects the unsnapped
    /// position onto the new parent's movement plane so that later deltas are applied in that
    /// plane.
    /// </summary>
    protected virtual void ChangeParent(BaseController newParent) {
      ShowObject2DStackingGrid(RenderedObject.Controller.Parent, false);
      RenderedObject.Controller.Parent = newParent;
      ShowObject2DStackingGrid(newParent, true);

      Vector3 newLocalPosition = newParent.RenderedObject.LocalGrid.PlaceWorldPointOnMovementPlane(trueWorldPosition);
      trueWorldPosition = newParent.RenderedObject.LocalGrid.ToWorldPosition(newLocalPosition);

      // Keeps the probe object under the same transform parent as the dragged object.
      if (testGameObject != null) {
        testGameObject.transform.parent = transform.parent;
      }
    }

    protected virtual void HandleNewPosition(Vector3 newWorldPosition) {
      transform.position = newWorldPosition;
      LocationValid = true;
    }

    public void OnDrag(PointerEventData data) {
      Application.SystemServices.SceneResources.InputManagerScript.LastDragPosition = data.position;
      HandleDrag(data.delta);
    }

    protected virtual void HandleDrag(Vector2 delta) {
      if (RenderedObject.Controller.CanDrag()) {
        // While only tracking, deltas are summed. Example: (3,0) plus (3,0) gives magnitude 6, and
        // 6/256 ≈ 0.0234 reaches the default 0.0227, so dragging starts and the whole (6,0)
        // becomes this frame's move.
        if (isTracking) {
          dragAmount += delta;
          float movement = dragAmount.magnitude/256.0f;

          if (movement >= dragThreshold) {
            isTracking = false;
            StartDragging();
            delta = dragAmount;
          }
        }

        if (isDragging) {
          // The screen delta is turned into a world delta on the parent's movement plane.
          Vector3 parentPlaneNormal = RenderedObject.Controller.Parent.RenderedObject.LocalGrid.WorldMovementNormal;
          Vector3 newPosition = Application.SystemServices.SceneResources.WorldCamera.ScreenDeltaToWorldDelta(delta,
            parentPlaneNormal);
          trueWorldPosition += newPosition;

          Vector3 parentGridSnappedPosition = SnapToParentGrid(trueWorldPosition);

          // The transform only moves when the snapped target is at least 1/22 (about 0.045) world
          // units away; comparing squared lengths avoids a square root.
          const double navDistanceThreshold = 1.0 / 22;
          float sqrDistanceToSnapped = (transform.position - parentGridSnappedPosition).sqrMagnitude;
          if (sqrDistanceToSnapped >= navDistanceThreshold*navDistanceThreshold) {
            HandleNewPosition(parentGridSnappedPosition);
          }

          // Records the last valid spot and its parent for SnapIfInvalid.
          if (LocationValid) {
            lastGoodWorldPosition = transform.position;
            lastGoodPositionsParent = RenderedObject.Controller.Parent;
          }

          if (draggingEvent != null) {
            draggingEvent(this);
          }
        }
      }
      else {
        // When dragging is not allowed, the delta goes to the input manager instead.
        Application.SystemServices.SceneResources.InputManagerScript.HandleDrag(delta);
      }
    }

    protected void StartTrackingDrag() {
      isTracking = true;
      dragAmount = Vector2.zero;
    }

    /// <summary>
    /// The last-good data are seeded from the current transform, so a release that is never valid
    /// snaps back to where the drag began.
    /// </summary>
    protected virtual void StartDragging() {
      CreateTestGameObject();
      ShowObject2DStackingGrid(RenderedObject.Controller.Parent, true);

      IsDragging = true;
      trueWorldPosition = transform.position;

      lastGoodWorldPosition = transform.position;
      lastGoodPositionsParent = RenderedObject.Controller.Parent;
      Application.SystemServices.SceneResources.InputManagerScript.DraggingObject = RenderedObject.UnityGameObject;

      if (beginDraggingEvent != null) {
        beginDraggingEvent(this);
      }
    }

    protected virtual void StopDragging() {
      IsDragging = false;

      // End handlers run before SnapIfInvalid, so they see the object where it was released.
      if (endDraggingEvent != null) {
        endDraggingEvent(this);
      }

      SnapIfInvalid();

      trueWorldPosition = Vector3.zero;
      ShowObject2DStackingGrid(RenderedObject.Controller.Parent, false);
      Application.SystemServices.SceneResources.InputManagerScript.DraggingObject = null;
      DestroyTestGameObject();
    }

    /// <summary>
    /// Snaps back only if the object has been valid at some point; an object that was never valid
    /// stays where it was dropped.
    /// </summary>
    protected virtual void SnapIfInvalid() {
      if (!LocationValid && HasBeenValid) {
        ChangeParent(lastGoodPositionsParent);
        transform.position = SnapToParentGrid(lastGoodWorldPosition);
        LocationValid = true;
        SnappedBack();
      }
    }

    protected virtual void SnappedBack() {
      Application.SystemServices.AudioManager.PlaySound("invalid");
    }

    /// <summary>
    /// Returns null when no target list is given, without touching the probe object.
    /// </summary>
    protected IRenderedObject CheckForCollision(Vector3 position, List<IRenderedObject> collisionTargets) {
      if (collisionTargets != null) {
        testGameObject.transform.position = position;
        IRenderedObject rop = Utility.CheckCollision(collisionTargets, testCollider.bounds);
        return rop;
      }

      return null;
    }

    protected Common.Rectangle.BoundsCheck CheckParentLocalGrid(Vector3 position) {
      var parentGrid = RenderedObject.Controller.Parent.RenderedObject.LocalGrid;
      testGameObject.transform.position = position;
      var boundsCheck = parentGrid.CheckAgainstBounds(testCollider.bounds);
      return boundsCheck;
    }

    protected Vector3 SnapToParentGrid(Vector3 position) {
      var parentGrid = RenderedObject.Controller.Parent.RenderedObject.LocalGrid;
      Vector3 localPosition = parentGrid.ToLocalPosition(position);
      Vector3 localSnappedPosition = parentGrid.SnapToGrid(localPosition, 1);

      return parentGrid.ToWorldPosition(localSnappedPosition);
    }

    /// <summary>
    /// Copies this object's transform and box collider size; without a box collider, the probe
    /// collider is zero-sized.
    /// </summary>
    protected void CreateTestGameObject() {
      testGameObject = new GameObject("Test Draggable Object");
      testGameObject.transform.parent = transform.parent;
      testGameObject.transform.localScale = transform.localScale;
      testGameObject.transform.rotation = transform.rotation;
      testGameObject.transform.position = transform.position;

      testCollider = testGameObject.AddComponent<BoxCollider>();
      BoxCollider colliderToCopy = GetComponent<BoxCollider>();
      if (colliderToCopy != null) {
        testCollider.size = colliderToCopy.size;
        testCollider.center = colliderToCopy.center;
      }
      else {
        testCollider.size = Vector3.zero;
        testCollider.center = Vector3.zero;
      }
    }

    /// <summary>
    /// Unity destroys objects at the end of the frame, so the probe is deactivated first and takes
    /// no further part in this frame.
    /// </summary>
    protected void DestroyTestGameObject() {
      testCollider = null;
      if (testGameObject != null) {
        testGameObject.SetActive(false);
        Destroy(testGameObject);
      }
    }

    /// <summary>
    /// Only Object2DController parents have a stacking grid; any other controller, null included,
    /// is ignored.
    /// </summary>
    protected void ShowObject2DStackingGrid(BaseController controller, bool show) {
      if (controller is Object2DController) {
        ((Object2DController) controller).RenderedItem.ShowStackingGrid(show);
      }
    }
  }
}
