/*
 * Holds pointer input state: the last raycast hit, the touch and drag positions, and the dragged
 * object. TransparencyRaycast returns a nullable hit, so check HasValue.
 */
using UnityEngine;
using UnityEngine.EventSystems;

namespace Sugar.Common
{
    public interface IInputManagerScript
    {
        RaycastHit LastHit { get; set; }
        Vector3 LastTouchPosition { get; set; }
        Vector3 LastDragPosition { get; set; }
        GameObject DraggingObject { get; set; }

        void HandleDrag(Vector2 delta);
        void HandleScroll(PointerEventData data);
        RaycastHit? TransparencyRaycast(Ray ray, float distance, int mask);
    }
}
