// Stand-in for UnityEngine.Object: plain, only what the game calls. An object tests false (and equal to null)
// once destroyed. Instantiate clones a GameObject tree with its components: the engine's own components copy all
// their state, the game's scripts copy their serialized fields (public or [SerializeField], of types the engine
// serializes), and references into the cloned tree are remapped to the clones, as in Unity.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    public class Object
    {
        [NonSerialized] internal bool destroyed;

        public virtual string name { get; set; }

        public static implicit operator bool(Object o)
        {
            return !ReferenceEquals(o, null) && !o.destroyed;
        }

        public static bool operator ==(Object a, Object b)
        {
            bool an = ReferenceEquals(a, null) || a.destroyed, bn = ReferenceEquals(b, null) || b.destroyed;
            return an || bn ? an && bn : ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b)
        {
            return !(a == b);
        }

        public override bool Equals(object o)
        {
            return o is Object u ? this == u : o == null && destroyed;
        }

        public override int GetHashCode()
        {
            return RuntimeHelpers.GetHashCode(this);
        }

        public override string ToString()
        {
            return name + " (" + GetType().FullName + ")";
        }

        public static Object Instantiate(Object original)
        {
            return Clone(original, false, default(Vector3), default(Quaternion));
        }

        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            return Clone(original, true, position, rotation);
        }

        public static T Instantiate<T>(T original) where T : Object
        {
            return (T)Clone(original, false, default(Vector3), default(Quaternion));
        }

        // Destroyed at the end of the frame (after t seconds).
        public static void Destroy(Object obj)
        {
            Engine.DestroyLater(obj, 0f);
        }

        public static void Destroy(Object obj, float t)
        {
            Engine.DestroyLater(obj, t);
        }

        public static void DestroyImmediate(Object obj)
        {
            Engine.DestroyNow(obj);
        }

        // There is one scene and it is never unloaded.
        public static void DontDestroyOnLoad(Object target)
        {
        }

        // Components of live, active objects (the host uses these to reach the scene).
        public static Object[] FindObjectsOfType(Type type)
        {
            var list = new List<Object>();
            foreach (GameObject g in Engine.objects.ToArray())
            {
                if (!g.destroyed && g.activeInHierarchy)
                {
                    foreach (Component c in g.components)
                    {
                        if (!c.destroyed && type.IsInstanceOfType(c))
                        {
                            list.Add(c);
                        }
                    }
                }
            }
            return list.ToArray();
        }

        public static Object FindObjectOfType(Type type)
        {
            Object[] all = FindObjectsOfType(type);
            return all.Length > 0 ? all[0] : null;
        }

        static Object Clone(Object original, bool place, Vector3 position, Quaternion rotation)
        {
            if (original == null)
            {
                throw new ArgumentException("The Object you want to instantiate is null.");
            }
            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            GameObject src = original is Component oc ? oc.gameObject : original as GameObject;
            if (src == null)
            {
                Object copy = (Object)New(original.GetType());
                map[original] = copy;
                CopyFields(original, copy, map);
                copy.name = original.name + "(Clone)";
                return copy;
            }
            var pairs = new List<Component>();
            GameObject root = CopyTree(src, map, pairs, src.depth);
            for (int i = 0; i < pairs.Count; i += 2)
            {
                CopyFields(pairs[i], pairs[i + 1], map);
            }
            root.name = src.name + "(Clone)";
            Transform t = root.transform;
            t.position = place ? position : src.transform.position;
            t.rotation = place ? rotation : src.transform.rotation;
            t.ls = src.transform.lossyScale;
            if (root.activeInHierarchy)
            {
                Engine.Activate(root);
            }
            return (Object)map[original];
        }

        // A clone is a new instance: its placeholder depth counts from its own root.
        static GameObject CopyTree(GameObject src, Dictionary<object, object> map, List<Component> pairs, int rootDepth)
        {
            var dst = new GameObject(src.name, true, src.transform is RectTransform)
            {
                layer = src.layer, active = src.active, placeholder = src.placeholder, depth = src.depth - rootDepth
            };
            map[src] = dst;
            foreach (Component c in src.components)
            {
                if (c.destroyed)
                {
                    continue;
                }
                Component n = c is Transform ? dst.transform : (Component)New(c.GetType());
                if (n != dst.transform)
                {
                    n.go = dst;
                    dst.components.Add(n);
                }
                map[c] = n;
                pairs.Add(c);
                pairs.Add(n);
            }
            foreach (Transform k in src.transform.kids)
            {
                Transform kt = CopyTree(k.go, map, pairs, rootDepth).transform;
                kt.par = dst.transform;
                dst.transform.kids.Add(kt);
            }
            return dst;
        }

        static object New(Type t)
        {
            return t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Type.EmptyTypes) != null
                ? Activator.CreateInstance(t, true) : RuntimeHelpers.GetUninitializedObject(t);
        }

        static void CopyFields(object src, object dst, Dictionary<object, object> map)
        {
            for (Type t = src.GetType(); t != null && t != typeof(object); t = t.BaseType)
            {
                bool engine = t.Assembly == Engine.assembly;
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsDefined(typeof(NonSerializedAttribute)) || !engine && (f.IsInitOnly || !(f.IsPublic || f.IsDefined(typeof(SerializeField)))
                        || !Serialized(f.FieldType)))
                    {
                        continue;
                    }
                    f.SetValue(dst, CopyValue(f.GetValue(src), map));
                }
            }
        }

        // The field types Unity serializes in a script.
        static bool Serialized(Type t)
        {
            if (t.IsArray)
            {
                return Serialized(t.GetElementType());
            }
            if (t.IsGenericType)
            {
                return t.GetGenericTypeDefinition() == typeof(List<>) && Serialized(t.GetGenericArguments()[0]);
            }
            return t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)
                || t.IsValueType || t.IsClass && !t.IsAbstract && t.IsDefined(typeof(SerializableAttribute), false) && !typeof(Delegate).IsAssignableFrom(t);
        }

        // Objects are remapped into the clone (or kept); arrays and other class values are copied deeply.
        // Delegates (runtime listeners) are not copied, as Unity does not serialize them.
        static object CopyValue(object v, Dictionary<object, object> map)
        {
            if (v == null || v is Delegate)
            {
                return null;
            }
            Type vt = v.GetType();
            if (v is string || v is Type || vt.IsValueType)
            {
                return v;
            }
            Type el = vt.IsArray ? vt.GetElementType() : vt.IsGenericType && vt.GetGenericTypeDefinition() == typeof(List<>) ? vt.GetGenericArguments()[0] : null;
            if (el != null && typeof(Delegate).IsAssignableFrom(el))
            {
                return vt.IsArray ? Array.CreateInstance(el, 0) : Activator.CreateInstance(vt);
            }
            if (map.TryGetValue(v, out object done))
            {
                return done;
            }
            if (v is Object)
            {
                return v;
            }
            if (v is Array a)
            {
                Array na = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
                map[v] = na;
                for (int i = 0; i < a.Length; i++)
                {
                    na.SetValue(CopyValue(a.GetValue(i), map), i);
                }
                return na;
            }
            object n = RuntimeHelpers.GetUninitializedObject(v.GetType());
            map[v] = n;
            for (Type t = v.GetType(); t != null && t != typeof(object); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    f.SetValue(n, CopyValue(f.GetValue(v), map));
                }
            }
            return n;
        }
    }
}
