// Stand-in for UnityEngine.EventSystems: plain, only what the game calls. The event system is also Unity's
// standalone input module: each frame it turns the input state (the touches, else the mouse's left button) into
// pointer events on the first hit of the raycasters, as ExecuteEvents sends them.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.EventSystems
{
    public abstract class UIBehaviour : MonoBehaviour
    {
        protected virtual void Awake() { }
        protected virtual void OnEnable() { }
        protected virtual void Start() { }
        protected virtual void OnDisable() { }
        protected virtual void OnDestroy() { }

        public virtual bool IsActive()
        {
            return isActiveAndEnabled;
        }
    }

    public interface IEventSystemHandler { }
    public interface IPointerDownHandler : IEventSystemHandler { void OnPointerDown(PointerEventData eventData); }
    public interface IPointerUpHandler : IEventSystemHandler { void OnPointerUp(PointerEventData eventData); }
    public interface IPointerClickHandler : IEventSystemHandler { void OnPointerClick(PointerEventData eventData); }
    public interface IDragHandler : IEventSystemHandler { void OnDrag(PointerEventData eventData); }
    public interface IScrollHandler : IEventSystemHandler { void OnScroll(PointerEventData eventData); }

    public class BaseEventData
    {
        public BaseEventData(EventSystem eventSystem)
        {
            currentInputModule = eventSystem;
        }

        // The event system that made the data (Unity keeps its input module here).
        internal EventSystem currentInputModule;
    }

    public class PointerEventData : BaseEventData
    {
        public PointerEventData(EventSystem eventSystem) : base(eventSystem) { }

        public Vector2 position { get; set; }
        public Vector2 delta { get; set; }
        public Vector2 pressPosition { get; set; }
        public Vector2 scrollDelta { get; set; }

        // The input module's state of a pointer that is down.
        internal GameObject press, drag;
        internal bool dragging, eligibleForClick;
    }

    public struct RaycastResult
    {
        public GameObject gameObject;
        public BaseRaycaster module;
        public float distance;
        public float index;
        public int sortingLayer;
        public int sortingOrder;
        public Vector3 worldPosition;
        public Vector3 worldNormal;
    }

    public class EventSystem : UIBehaviour
    {
        const int pixelDragThreshold = 5;

        readonly Dictionary<int, PointerEventData> pointers = new Dictionary<int, PointerEventData>();

        public static EventSystem current { get; set; }

        protected override void OnEnable()
        {
            current = this;
        }

        protected override void OnDisable()
        {
            if (current == this)
            {
                current = null;
            }
        }

        // Asks every enabled raycaster; hits are ordered by sorting order (highest first), then distance.
        public void RaycastAll(PointerEventData eventData, List<RaycastResult> raycastResults)
        {
            raycastResults.Clear();
            foreach (var raycaster in BaseRaycaster.enabledRaycasters.ToArray())
            {
                if (raycaster != null && raycaster.IsActive())
                {
                    raycaster.Raycast(eventData, raycastResults);
                }
            }
            var ordered = raycastResults.OrderByDescending(r => r.sortingOrder).ThenBy(r => r.distance).ToList();
            raycastResults.Clear();
            raycastResults.AddRange(ordered);
        }

        // Unity's standalone input module: the touches when there are any, else the mouse (pointer -1).
        void Update()
        {
            if (current != this)
            {
                return;
            }
            if (Input.touchCount > 0)
            {
                foreach (Touch t in Input.touches)
                {
                    Process(t.fingerId, t.position, t.phase == TouchPhase.Began, t.phase == TouchPhase.Ended || t.phase == TouchPhase.Canceled);
                }
            }
            else
            {
                Process(-1, Input.mousePosition, Input.GetMouseButtonDown(0), Input.GetMouseButtonUp(0));
            }
        }

        // Down goes to the first object up from the hit that takes it (else the click taker is pressed); a move
        // past the drag threshold drags the drag taker (releasing a press held elsewhere); up goes to the pressed
        // object, and a click too when the pointer is released over what it pressed.
        void Process(int id, Vector2 position, bool pressed, bool released)
        {
            if (!pointers.TryGetValue(id, out PointerEventData p))
            {
                pointers[id] = p = new PointerEventData(this) { position = position };
            }
            p.delta = position - p.position;
            p.position = position;
            if (pressed)
            {
                GameObject hit = FirstHit(p);
                p.delta = Vector2.zero;
                p.pressPosition = position;
                p.eligibleForClick = true;
                p.dragging = false;
                p.press = Execute<IPointerDownHandler>(Handler<IPointerDownHandler>(hit), h => h.OnPointerDown(p)) ?? Handler<IPointerClickHandler>(hit);
                p.drag = Handler<IDragHandler>(hit);
            }
            if (!released)
            {
                bool moving = p.delta.sqrMagnitude > 0f;
                if (moving && p.drag != null && !p.dragging && (p.position - p.pressPosition).sqrMagnitude >= pixelDragThreshold * pixelDragThreshold)
                {
                    p.dragging = true;
                }
                if (moving && p.dragging && p.drag != null)
                {
                    if (p.press != p.drag)
                    {
                        Execute<IPointerUpHandler>(p.press, h => h.OnPointerUp(p));
                        p.eligibleForClick = false;
                        p.press = null;
                    }
                    Execute<IDragHandler>(p.drag, h => h.OnDrag(p));
                }
                return;
            }
            Execute<IPointerUpHandler>(p.press, h => h.OnPointerUp(p));
            if (p.press != null && p.eligibleForClick && p.press == Handler<IPointerClickHandler>(FirstHit(p)))
            {
                Execute<IPointerClickHandler>(p.press, h => h.OnPointerClick(p));
            }
            p.press = p.drag = null;
            p.dragging = false;
            if (id >= 0)
            {
                pointers.Remove(id);
            }
        }

        GameObject FirstHit(PointerEventData p)
        {
            var hits = new List<RaycastResult>();
            RaycastAll(p, hits);
            return hits.Count > 0 ? hits[0].gameObject : null;
        }

        // The object, or the first of its parents, with an active and enabled component that takes T.
        internal static GameObject Handler<T>(GameObject go)
        {
            for (Transform t = go != null ? go.transform : null; t != null; t = t.parent)
            {
                if (t.gameObject.GetComponents<T>().Any(c => !(c is Behaviour b) || b.isActiveAndEnabled))
                {
                    return t.gameObject;
                }
            }
            return null;
        }

        // Sends the event to each component of the object that takes T; the object, or null when there is none.
        internal static GameObject Execute<T>(GameObject go, System.Action<T> send)
        {
            if (go == null)
            {
                return null;
            }
            foreach (T c in go.GetComponents<T>())
            {
                if (!(c is Behaviour b) || b.isActiveAndEnabled)
                {
                    send(c);
                }
            }
            return go;
        }
    }

    public abstract class BaseRaycaster : UIBehaviour
    {
        internal static readonly List<BaseRaycaster> enabledRaycasters = new List<BaseRaycaster>();

        public abstract Camera eventCamera { get; }

        public abstract void Raycast(PointerEventData eventData, List<RaycastResult> resultAppendList);

        protected override void OnEnable()
        {
            enabledRaycasters.Add(this);
        }

        protected override void OnDisable()
        {
            enabledRaycasters.Remove(this);
        }
    }

    public class PhysicsRaycaster : BaseRaycaster
    {
        public LayerMask eventMask { get; set; } = -1;

        public override Camera eventCamera { get { return GetComponent<Camera>(); } }

        public int finalEventMask
        {
            get { return eventCamera != null ? eventCamera.cullingMask & (int)eventMask : -1; }
        }

        public override void Raycast(PointerEventData eventData, List<RaycastResult> resultAppendList)
        {
            if (eventCamera == null)
            {
                return;
            }
            var ray = eventCamera.ScreenPointToRay(eventData.position);
            var hits = Physics.RaycastAll(ray, eventCamera.farClipPlane, finalEventMask);
            System.Array.Sort(hits, (a, b) => a.distance.CompareTo(b.distance));
            foreach (var hit in hits)
            {
                resultAppendList.Add(new RaycastResult
                {
                    gameObject = hit.collider.gameObject,
                    module = this,
                    distance = hit.distance,
                    worldPosition = hit.point,
                    worldNormal = hit.normal,
                    index = resultAppendList.Count
                });
            }
        }
    }
}
