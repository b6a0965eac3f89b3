// Stand-in only (no such class in Unity): a player's finger, for the host and the tests. Tap and Drag find the named
// active object where a world camera (the event camera of a physics raycaster) sees it on the screen, and queue
// touches that Engine.RunFrame hands to Input one frame at a time, so the input module (EventSystem) and the
// raycasters decide what is hit. Click runs a tap on the named active, interactable Button. A name may be a path of
// names from a parent ("Partition (s)/Dragger"); an instantiated object answers to its prefab's name too.
using System.Collections.Generic;
using System.Linq;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace UnityEngine
{
    public static class Touchscreen
    {
        static readonly Queue<Touch[]> queue = new Queue<Touch[]>();

        // True while queued touches are still to come.
        public static bool Busy { get { return queue.Count > 0; } }

        // A touch down on the object, up the next frame.
        public static bool Tap(string name)
        {
            return Tap(Find(name));
        }

        public static bool Tap(GameObject target)
        {
            return Drag(target, Vector2.zero);
        }

        // A touch down on the object, moved by the screen delta over frames of at most 10 pixels each, then up.
        public static bool Drag(string name, Vector2 delta)
        {
            return Drag(Find(name), delta);
        }

        public static bool Drag(GameObject target, Vector2 delta)
        {
            Vector2? at = Point(target);
            if (at == null || Busy)
            {
                return false;
            }
            Vector2 start = at.Value;
            int steps = Mathf.Clamp(Mathf.CeilToInt(delta.magnitude / 10f), 1, 30);
            Put(TouchPhase.Began, start);
            for (int i = 1; delta != Vector2.zero && i <= steps; i++)
            {
                Put(TouchPhase.Moved, start + delta * i / steps);
            }
            Put(TouchPhase.Ended, start + delta);
            queue.Enqueue(new Touch[0]);
            return true;
        }

        // The listeners of the active, interactable Button of that name that is shown (the caller's test: its window is
        // open), as a tap on it runs them: first the handler its prefab wires to it, which a placeholder's lacks and the
        // caller names (wired), then those added at run time.
        public static bool Click(string name, System.Action<GameObject> wired = null, System.Func<GameObject, bool> shown = null)
        {
            // A placeholder object (Resources.cs) has the button its prefab gives it.
            Button button = Named(name).Select(g => g.Get<Button>(0, false, g.placeholder))
                .FirstOrDefault(b => b != null && b.isActiveAndEnabled && b.interactable && (shown == null || shown(b.gameObject)));
            if (button == null)
            {
                return false;
            }
            var data = new PointerEventData(EventSystem.current) { position = ScreenPoint(button.gameObject) ?? Vector2.zero };
            EventSystem.Execute<IPointerDownHandler>(button.gameObject, h => h.OnPointerDown(data));
            EventSystem.Execute<IPointerUpHandler>(button.gameObject, h => h.OnPointerUp(data));
            wired?.Invoke(button.gameObject);
            button.Invoke();
            return true;
        }

        // Where a world camera sees the object: the centre of its collider (else its position), or null off the screen.
        public static Vector2? ScreenPoint(GameObject target)
        {
            Camera camera = BaseRaycaster.enabledRaycasters.OfType<PhysicsRaycaster>().Where(r => r.IsActive()).Select(r => r.eventCamera).FirstOrDefault(c => c != null);
            if (target == null || camera == null)
            {
                return null;
            }
            Collider box = target.GetComponents<Collider>().FirstOrDefault();
            Vector3 p = camera.WorldToScreenPoint(box != null ? box.bounds.center : target.transform.position);
            return p.z > 0f && p.x >= 0f && p.y >= 0f && p.x < Screen.width && p.y < Screen.height ? (Vector2?)p : null;
        }

        // The first active object of that name that a touch reaches (the first hit there is it or its child); else the
        // first one on the screen, for a touch on whatever covers it.
        public static GameObject Find(string name)
        {
            GameObject[] named = Named(name).ToArray();
            return named.FirstOrDefault(g => Reaches(g, Point(g))) ?? named.FirstOrDefault(g => ScreenPoint(g) != null);
        }

        // Where to touch the object: its screen point, else (for one that is large or partly covered) the first point
        // of a grid over the screen that reaches it, else its screen point all the same.
        static Vector2? Point(GameObject target)
        {
            Vector2? at = ScreenPoint(target);
            if (target == null || Reaches(target, at))
            {
                return at;
            }
            for (int j = 1; j < 8; j++)
            {
                for (int i = 1; i < 12; i++)
                {
                    var p = new Vector2(Screen.width * i / 12f, Screen.height * j / 8f);
                    if (Reaches(target, p))
                    {
                        return p;
                    }
                }
            }
            return at;
        }

        static bool Reaches(GameObject target, Vector2? at)
        {
            if (at == null || EventSystem.current == null)
            {
                return false;
            }
            var hits = new List<RaycastResult>();
            EventSystem.current.RaycastAll(new PointerEventData(EventSystem.current) { position = at.Value }, hits);
            for (Transform t = hits.Count > 0 ? hits[0].gameObject.transform : null; t != null; t = t.parent)
            {
                if (t.gameObject == target)
                {
                    return true;
                }
            }
            return false;
        }

        static IEnumerable<GameObject> Named(string name)
        {
            string[] path = name.Split('/');
            return Engine.objects.Where(g => !g.destroyed && g.activeInHierarchy && Matches(g.transform, path, path.Length - 1));
        }

        static bool Matches(Transform t, string[] path, int i)
        {
            return i < 0 || t != null && (t.name == path[i] || t.name == path[i] + "(Clone)") && Matches(t.parent, path, i - 1);
        }

        static void Put(TouchPhase phase, Vector2 position)
        {
            queue.Enqueue(new[] { new Touch { fingerId = 0, position = position, tapCount = 1, phase = phase } });
        }

        // Engine.RunFrame: the next queued touches, for this frame.
        internal static void Next()
        {
            if (queue.Count > 0)
            {
                Input.SetTouches(queue.Dequeue());
            }
        }

        internal static void Clear()
        {
            queue.Clear();
            Input.SetTouches();
        }
    }
}
