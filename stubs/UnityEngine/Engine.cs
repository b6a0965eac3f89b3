// Stand-in only (no such class in Unity): the engine's player loop, for the host and the tests.
// RunFrame(deltaTime) hands Input the next queued touches (Touchscreen), advances Time, then runs, in Unity's order:
// Start for new scripts, FixedUpdate steps (with WaitForFixedUpdate), Update, the FrameUpdate event, coroutines
// (yield null, WaitForSeconds, a Coroutine, an AsyncOperation), Invoke calls, LateUpdate, WaitForEndOfFrame, then
// the pending Destroy calls.
// Messages are found by reflection (public or private, like Unity); an exception in a message or a coroutine is
// logged and the frame goes on. SendApplicationPause sends OnApplicationPause(bool); Reset destroys every object
// and clears the engine's state (not the FrameUpdate handlers).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        internal sealed class Call
        {
            public MonoBehaviour target;
            public Object obj;
            public string method;
            public float at;
        }

        internal static readonly Assembly assembly = typeof(Engine).Assembly;
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Call> invokes = new List<Call>();
        static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<Call> destroys = new List<Call>();
        static readonly Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();
        static float fixedTime;
        static int tick;

        public static event Action FrameUpdate;

        // Set by Application.Quit.
        public static bool QuitRequested { get; internal set; }

        public static void RunFrame(float deltaTime)
        {
            Touchscreen.Next();
            Time.Advance(deltaTime);
            objects.RemoveAll(g => g.destroyed);
            behaviours.RemoveAll(b => b.destroyed);
            coroutines.RemoveAll(c => c.done);
            foreach (MonoBehaviour b in behaviours.ToArray())
            {
                if (!b.started && Runs(b))
                {
                    b.started = true;
                    Send(b, "Start");
                }
            }
            fixedTime += Math.Min(deltaTime, 1f / 3f);
            while (fixedTime >= Time.fixedDeltaTime)
            {
                fixedTime -= Time.fixedDeltaTime;
                Time.deltaTime = Time.fixedDeltaTime;
                Message("FixedUpdate");
                Resume(2);
            }
            Time.deltaTime = deltaTime;
            Message("Update");
            try
            {
                FrameUpdate?.Invoke();
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
            Resume(0);
            foreach (Call c in invokes.ToArray())
            {
                if (c.at <= Time.time && invokes.Remove(c) && !c.target.destroyed)
                {
                    Send(c.target, c.method);
                }
            }
            Message("LateUpdate");
            Resume(1);
            for (int i = 0; i < destroys.Count;)
            {
                if (destroys[i].at <= Time.time)
                {
                    Object o = destroys[i].obj;
                    destroys.RemoveAt(i);
                    DestroyNow(o);
                }
                else
                {
                    i++;
                }
            }
        }

        public static void SendApplicationPause(bool paused)
        {
            foreach (MonoBehaviour b in behaviours.ToArray())
            {
                if (!b.destroyed && b.go.activeInHierarchy)
                {
                    Send(b, "OnApplicationPause", new object[] { paused });
                }
            }
        }

        public static void Reset()
        {
            foreach (GameObject g in objects.ToArray())
            {
                if (!g.destroyed && g.transform.par == null)
                {
                    DestroyNow(g);
                }
            }
            objects.Clear();
            behaviours.Clear();
            coroutines.Clear();
            invokes.Clear();
            destroys.Clear();
            Resources.Clear();
            PlayerPrefs.Clear();
            Time.Reset();
            Touchscreen.Clear();
            fixedTime = 0f;
            QuitRequested = false;
        }

        static bool Runs(MonoBehaviour b)
        {
            return !b.destroyed && b.enabled && b.go.activeInHierarchy;
        }

        static void Message(string name)
        {
            foreach (MonoBehaviour b in behaviours.ToArray())
            {
                if (b.started && Runs(b))
                {
                    Send(b, name);
                }
            }
        }

        // Calls the script's method of that name and argument count, if it has one; a returned IEnumerator runs
        // as a coroutine (IEnumerator Start).
        internal static bool Send(MonoBehaviour b, string name, object[] args = null)
        {
            int argc = args == null ? 0 : args.Length;
            if (!methods.TryGetValue((b.GetType(), name, argc), out MethodInfo m))
            {
                for (Type t = b.GetType(); m == null && t != typeof(MonoBehaviour); t = t.BaseType)
                {
                    foreach (MethodInfo c in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        if (c.Name == name && !c.IsGenericMethodDefinition && c.GetParameters().Length == argc)
                        {
                            m = c;
                            break;
                        }
                    }
                }
                methods[(b.GetType(), name, argc)] = m;
            }
            if (m == null)
            {
                return false;
            }
            try
            {
                if (m.Invoke(b, args) is IEnumerator e && !b.destroyed && b.go.activeInHierarchy)
                {
                    StartCoroutine(b, e);
                }
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException);
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
            return true;
        }

        internal static void Awaken(MonoBehaviour b)
        {
            if (!b.awoken)
            {
                b.awoken = true;
                behaviours.Add(b);
                Send(b, "Awake");
            }
            if (b.enabled && !b.enableSent && !b.destroyed && b.go.activeInHierarchy)
            {
                b.enableSent = true;
                Send(b, "OnEnable");
            }
        }

        // g has just become active in the hierarchy: Awake (once) and OnEnable, parents before children.
        internal static void Activate(GameObject g)
        {
            foreach (Component c in g.components.ToArray())
            {
                if (g.destroyed || !g.activeInHierarchy)
                {
                    return;
                }
                if (c is MonoBehaviour b && !b.destroyed)
                {
                    Awaken(b);
                }
            }
            foreach (Transform k in g.transform.kids.ToArray())
            {
                if (k.go.active && !k.go.destroyed)
                {
                    Activate(k.go);
                }
            }
        }

        static void Deactivate(GameObject g)
        {
            foreach (Component c in g.components.ToArray())
            {
                if (c is MonoBehaviour b)
                {
                    StopCoroutines(b, null);
                    Disable(b);
                }
            }
            foreach (Transform k in g.transform.kids.ToArray())
            {
                if (k.go.active)
                {
                    Deactivate(k.go);
                }
            }
        }

        static void Disable(MonoBehaviour b)
        {
            if (b.enableSent)
            {
                b.enableSent = false;
                Send(b, "OnDisable");
            }
        }

        internal static void ActiveChanged(GameObject g, bool was)
        {
            if (g.live && !g.destroyed)
            {
                bool now = g.activeInHierarchy;
                if (now && !was)
                {
                    Activate(g);
                }
                else if (was && !now)
                {
                    Deactivate(g);
                }
            }
        }

        internal static void EnabledChanged(Behaviour c)
        {
            if (c is MonoBehaviour b && b.awoken && !b.destroyed && b.go.activeInHierarchy)
            {
                if (!b.enabled)
                {
                    Disable(b);
                }
                else if (!b.enableSent)
                {
                    b.enableSent = true;
                    Send(b, "OnEnable");
                }
            }
        }

        internal static void DestroyLater(Object o, float delay)
        {
            if (o != null)
            {
                destroys.Add(new Call { obj = o, at = Time.time + delay });
            }
        }

        internal static void DestroyNow(Object o)
        {
            if (o == null)
            {
                return;
            }
            if (o is GameObject g)
            {
                if (g.live && g.activeInHierarchy)
                {
                    Deactivate(g);
                }
                Tear(g);
                Transform t = g.transform;
                if (t.par != null)
                {
                    t.par.kids.Remove(t);
                }
            }
            else if (o is Transform)
            {
                Debug.LogError("Destroying the Transform component is not permitted. Destroy the GameObject instead.");
            }
            else if (o is Component c)
            {
                if (c is MonoBehaviour b)
                {
                    StopCoroutines(b, null);
                    Disable(b);
                    if (b.awoken)
                    {
                        Send(b, "OnDestroy");
                    }
                }
                c.destroyed = true;
                c.go.components.Remove(c);
            }
            else
            {
                o.destroyed = true;
            }
        }

        // OnDestroy for the scripts that woke, parents before children; everything is marked destroyed.
        static void Tear(GameObject g)
        {
            foreach (Component c in g.components.ToArray())
            {
                if (c is MonoBehaviour b)
                {
                    StopCoroutines(b, null);
                    if (b.awoken)
                    {
                        Send(b, "OnDestroy");
                    }
                }
                c.destroyed = true;
            }
            foreach (Transform k in g.transform.kids.ToArray())
            {
                Tear(k.go);
            }
            g.destroyed = true;
        }

        internal static Coroutine StartCoroutine(MonoBehaviour b, IEnumerator routine)
        {
            if (routine == null)
            {
                throw new NullReferenceException("routine is null");
            }
            if (b.destroyed || !b.go.live || !b.go.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + b.name + "' is inactive!");
                return null;
            }
            var c = new Coroutine { owner = b, routine = routine };
            c.stack.Push(routine);
            coroutines.Add(c);
            Step(c);
            return c;
        }

        internal static void StopCoroutines(MonoBehaviour b, IEnumerator routine)
        {
            foreach (Coroutine c in coroutines)
            {
                if (c.owner == b && (routine == null || c.routine == routine))
                {
                    c.done = true;
                }
            }
        }

        // phase 0: after Update, 1: end of frame, 2: after a FixedUpdate step.
        static void Resume(int phase)
        {
            tick++;
            foreach (Coroutine c in coroutines.ToArray())
            {
                if (c.done)
                {
                    continue;
                }
                if (c.owner.destroyed || !c.owner.go.activeInHierarchy)
                {
                    c.done = true;
                }
                else if (Ready(c, phase))
                {
                    Step(c);
                }
            }
        }

        static bool Ready(Coroutine c, int phase)
        {
            object w = c.wait;
            if (w is WaitForFixedUpdate)
            {
                return phase == 2 && c.tick < tick;
            }
            if (w is WaitForEndOfFrame)
            {
                return phase == 1 && c.tick < tick;
            }
            if (phase != 0 || c.frame >= Time.frameCount)
            {
                return false;
            }
            if (w is WaitForSeconds)
            {
                return Time.time >= c.resumeAt;
            }
            if (w is Coroutine o)
            {
                return o.done;
            }
            return !(w is AsyncOperation a) || a.isDone;
        }

        // Runs the routine to its next yield; a yielded IEnumerator runs nested, and its end resumes the outer one.
        static void Step(Coroutine c)
        {
            c.frame = Time.frameCount;
            c.tick = tick;
            while (c.stack.Count > 0)
            {
                IEnumerator top = c.stack.Peek();
                bool more;
                try
                {
                    more = top.MoveNext();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                    break;
                }
                if (c.done)
                {
                    return;
                }
                if (!more)
                {
                    c.stack.Pop();
                    continue;
                }
                if (top.Current is IEnumerator sub)
                {
                    c.stack.Push(sub);
                    continue;
                }
                c.wait = top.Current;
                if (c.wait is WaitForSeconds s)
                {
                    c.resumeAt = Time.time + s.seconds;
                }
                return;
            }
            c.done = true;
            foreach (Coroutine w in coroutines.ToArray())
            {
                if (w.wait == c && !w.done && w.frame < Time.frameCount && !w.owner.destroyed && w.owner.go.activeInHierarchy)
                {
                    Step(w);
                }
            }
        }
    }
}
