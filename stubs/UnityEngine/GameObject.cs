// Stand-in for UnityEngine.GameObject: plain, only what the game calls. A GameObject holds its components (the
// Transform first), its own active flag and layer. Objects from Resources are assets ("live" false): they get no
// messages until Instantiate clones them into the scene.
using System;
using System.Linq;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        [NonSerialized] internal readonly List<Component> components = new List<Component>();
        [NonSerialized] internal bool active = true, live, placeholder;
        [NonSerialized] internal int depth;

        public GameObject() : this("New Game Object")
        {
        }

        public GameObject(string name) : this(name, true, false)
        {
        }

        public GameObject(string name, params Type[] components) : this(name, true, false)
        {
            foreach (Type t in components)
            {
                AddComponent(t);
            }
        }

        internal GameObject(string name, bool live, bool rect)
        {
            this.name = name;
            this.live = live;
            Transform t = rect ? new RectTransform() : new Transform();
            t.go = this;
            components.Add(t);
            if (live)
            {
                Engine.objects.Add(this);
            }
        }

        public Transform transform { get { return (Transform)components[0]; } }
        public GameObject gameObject { get { return this; } }
        public int layer { get; set; }
        public bool activeSelf { get { return active; } }

        public bool activeInHierarchy
        {
            get
            {
                for (Transform t = transform; t != null; t = t.par)
                {
                    if (!t.go.active)
                    {
                        return false;
                    }
                }
                return true;
            }
        }

        public void SetActive(bool value)
        {
            if (active != value)
            {
                bool was = activeInHierarchy;
                active = value;
                Engine.ActiveChanged(this, was);
            }
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T), false);
        }

        public Component AddComponent(Type type)
        {
            return AddComponent(type, false);
        }

        // fill: a component made for a placeholder object gets blank serialized references before its Awake.
        internal Component AddComponent(Type type, bool fill)
        {
            if (typeof(Transform).IsAssignableFrom(type))
            {
                if (type == typeof(RectTransform) && !(transform is RectTransform))
                {
                    MakeRectTransform();
                }
                return transform;
            }
            foreach (RequireComponent r in type.GetCustomAttributes(typeof(RequireComponent), true))
            {
                if (r.m_Type0 != null && Get(r.m_Type0, 0, true, false) == null)
                {
                    AddComponent(r.m_Type0, fill);
                }
            }
            var c = (Component)Activator.CreateInstance(type, true);
            c.go = this;
            components.Add(c);
            if (c is MeshCollider mc)
            {
                // Added beside a MeshFilter, a MeshCollider takes its mesh, as the engine's does.
                mc.sharedMesh = Get<MeshFilter>(0, false, false)?.sharedMesh;
            }
            if (fill)
            {
                Resources.Fill(c);
            }
            if (c is MonoBehaviour mb && live && activeInHierarchy)
            {
                Engine.Awaken(mb);
            }
            return c;
        }

        // Unity swaps the Transform for a RectTransform when a UI component needs one; the old one is destroyed.
        void MakeRectTransform()
        {
            Transform old = transform;
            var rt = new RectTransform { go = this, lp = old.lp, lr = old.lr, ls = old.ls, par = old.par, kids = old.kids };
            foreach (Transform k in rt.kids)
            {
                k.par = rt;
            }
            if (old.par != null)
            {
                old.par.kids[old.par.kids.IndexOf(old)] = rt;
            }
            components[0] = rt;
            old.destroyed = true;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public T GetComponent<T>()
        {
            return Get<T>(0, false, placeholder && Assembly.GetCallingAssembly() != Engine.assembly);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public Component GetComponent(Type type)
        {
            return Get(type, 0, false, placeholder && Assembly.GetCallingAssembly() != Engine.assembly);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public T GetComponentInChildren<T>(bool includeInactive = false)
        {
            return Get<T>(1, includeInactive, placeholder && Assembly.GetCallingAssembly() != Engine.assembly);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public T GetComponentInParent<T>()
        {
            return Get<T>(2, false, placeholder && Assembly.GetCallingAssembly() != Engine.assembly);
        }

        internal T Get<T>(int mode, bool includeInactive, bool create)
        {
            return Get(typeof(T), mode, includeInactive, create) is T t ? t : default(T);
        }

        // mode 0: this object, 1: this object and its children (depth first), 2: this object and its parents.
        // create: a missing component is made on this placeholder object (mode 2: on its topmost placeholder parent).
        internal Component Get(Type type, int mode, bool includeInactive, bool create)
        {
            Component c = mode == 1 ? FindInChildren(type, includeInactive) : Find(type);
            for (Transform p = transform.par; c == null && mode == 2 && p != null; p = p.par)
            {
                if (p.go.activeInHierarchy)
                {
                    c = p.go.Find(type);
                }
            }
            if (c != null || !create || (type = Concrete(type)) == null)
            {
                return c;
            }
            GameObject at = this;
            while (mode == 2 && at.transform.par != null && at.transform.par.go.placeholder)
            {
                at = at.transform.par.go;
            }
            return at.AddComponent(type, true);
        }

        // The type a placeholder makes for a component type: itself, or for an abstract one the first
        // concrete subclass its assembly defines (a prefab holds some concrete component); null if none.
        internal static Type Concrete(Type type)
        {
            if (type.IsAbstract && typeof(Component).IsAssignableFrom(type))
            {
                type = type.Assembly.GetTypes().Where(t => type.IsAssignableFrom(t) && Creatable(t)).OrderBy(t => t.FullName).FirstOrDefault() ?? type;
            }
            return Creatable(type) ? type : null;
        }

        internal static bool Creatable(Type type)
        {
            return typeof(Component).IsAssignableFrom(type) && !type.IsAbstract && type != typeof(Component)
                && type != typeof(Behaviour) && type != typeof(MonoBehaviour);
        }

        Component Find(Type type)
        {
            foreach (Component c in components)
            {
                if (!c.destroyed && type.IsInstanceOfType(c))
                {
                    return c;
                }
            }
            return null;
        }

        Component FindInChildren(Type type, bool includeInactive)
        {
            Component c = includeInactive || activeInHierarchy ? Find(type) : null;
            for (int i = 0; c == null && i < transform.kids.Count; i++)
            {
                c = transform.kids[i].go.FindInChildren(type, includeInactive);
            }
            return c;
        }

        void Collect<T>(List<T> list, Type type, bool children, bool includeInactive)
        {
            if (includeInactive || activeInHierarchy)
            {
                foreach (Component c in components)
                {
                    if (!c.destroyed && c is T t && type.IsInstanceOfType(c))
                    {
                        list.Add(t);
                    }
                }
            }
            if (children)
            {
                foreach (Transform k in transform.kids)
                {
                    k.go.Collect(list, type, true, includeInactive);
                }
            }
        }

        public T[] GetComponents<T>()
        {
            var list = new List<T>();
            Collect(list, typeof(T), false, true);
            return list.ToArray();
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            var list = new List<T>();
            Collect(list, typeof(T), true, includeInactive);
            return list.ToArray();
        }

        public Component[] GetComponentsInChildren(Type type, bool includeInactive = false)
        {
            var list = new List<Component>();
            Collect(list, type, true, includeInactive);
            return list.ToArray();
        }

        // Calls the named method (with the value, or with no argument) on every script of an active object.
        public void SendMessage(string methodName, object value)
        {
            bool received = false;
            if (activeInHierarchy)
            {
                foreach (Component c in components.ToArray())
                {
                    if (c is MonoBehaviour mb && !mb.destroyed)
                    {
                        received |= Engine.Send(mb, methodName, new[] { value }) || Engine.Send(mb, methodName);
                    }
                }
            }
            if (!received)
            {
                Debug.LogError("SendMessage " + methodName + " has no receiver!");
            }
        }

        // A blank object with the primitive's components; there is no mesh library, so the mesh stays empty.
        public static GameObject CreatePrimitive(PrimitiveType type)
        {
            var g = new GameObject(type.ToString());
            g.AddComponent<MeshFilter>();
            g.AddComponent<MeshRenderer>();
            if (type == PrimitiveType.Cube)
            {
                g.AddComponent<BoxCollider>();
            }
            else
            {
                g.AddComponent<MeshCollider>();
            }
            return g;
        }
    }

    public enum PrimitiveType
    {
        Sphere = 0,
        Capsule = 1,
        Cylinder = 2,
        Cube = 3,
        Plane = 4,
        Quad = 5
    }
}
