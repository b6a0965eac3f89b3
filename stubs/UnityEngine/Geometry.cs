// Stand-in for the Unity engine's Rect, Bounds, Ray, RaycastHit, Physics and LayerMask: plain, only what the game
// calls. Real geometry; raycasts test the enabled box colliders of active objects in the layer mask.
using System;
using System.Collections.Generic;
using System.Globalization;

namespace UnityEngine
{
    public struct Rect : IEquatable<Rect>
    {
        public float x, y, width, height;

        public Rect(float x, float y, float width, float height)
        {
            this.x = x;
            this.y = y;
            this.width = width;
            this.height = height;
        }

        public Rect(Vector2 position, Vector2 size) : this(position.x, position.y, size.x, size.y) { }

        public static Rect zero { get { return new Rect(0f, 0f, 0f, 0f); } }

        public Vector2 position { get { return new Vector2(x, y); } set { x = value.x; y = value.y; } }
        public Vector2 size { get { return new Vector2(width, height); } set { width = value.x; height = value.y; } }
        public Vector2 center
        {
            get { return new Vector2(x + width / 2f, y + height / 2f); }
            set { x = value.x - width / 2f; y = value.y - height / 2f; }
        }
        public Vector2 min { get { return new Vector2(xMin, yMin); } set { xMin = value.x; yMin = value.y; } }
        public Vector2 max { get { return new Vector2(xMax, yMax); } set { xMax = value.x; yMax = value.y; } }

        public float xMin { get { return x; } set { float m = xMax; x = value; width = m - x; } }
        public float yMin { get { return y; } set { float m = yMax; y = value; height = m - y; } }
        public float xMax { get { return x + width; } set { width = value - x; } }
        public float yMax { get { return y + height; } set { height = value - y; } }

        public bool Contains(Vector2 p) { return p.x >= xMin && p.x < xMax && p.y >= yMin && p.y < yMax; }
        public bool Contains(Vector3 p) { return Contains((Vector2)p); }

        public static bool operator ==(Rect a, Rect b) { return a.Equals(b); }
        public static bool operator !=(Rect a, Rect b) { return !a.Equals(b); }

        public bool Equals(Rect o) { return x.Equals(o.x) && y.Equals(o.y) && width.Equals(o.width) && height.Equals(o.height); }
        public override bool Equals(object o) { return o is Rect && Equals((Rect)o); }
        public override int GetHashCode() { return HashCode.Combine(x, y, width, height); }
        public override string ToString()
        {
            return string.Format(CultureInfo.InvariantCulture, "(x:{0:F2}, y:{1:F2}, width:{2:F2}, height:{3:F2})", x, y,
                width, height);
        }
    }

    public struct Bounds : IEquatable<Bounds>
    {
        Vector3 c, e;

        public Bounds(Vector3 center, Vector3 size)
        {
            c = center;
            e = size * 0.5f;
        }

        public Vector3 center { get { return c; } set { c = value; } }
        public Vector3 extents { get { return e; } set { e = value; } }
        public Vector3 size { get { return e * 2f; } set { e = value * 0.5f; } }
        public Vector3 min { get { return c - e; } set { SetMinMax(value, max); } }
        public Vector3 max { get { return c + e; } set { SetMinMax(min, value); } }

        public void SetMinMax(Vector3 min, Vector3 max)
        {
            e = (max - min) * 0.5f;
            c = min + e;
        }

        public bool Contains(Vector3 p)
        {
            Vector3 a = min, b = max;
            return p.x >= a.x && p.x <= b.x && p.y >= a.y && p.y <= b.y && p.z >= a.z && p.z <= b.z;
        }

        public bool Intersects(Bounds o)
        {
            Vector3 a = min, b = max, oa = o.min, ob = o.max;
            return a.x <= ob.x && b.x >= oa.x && a.y <= ob.y && b.y >= oa.y && a.z <= ob.z && b.z >= oa.z;
        }

        public void Encapsulate(Vector3 p) { SetMinMax(Vector3.Min(min, p), Vector3.Max(max, p)); }

        public void Encapsulate(Bounds b)
        {
            Encapsulate(b.min);
            Encapsulate(b.max);
        }

        public static bool operator ==(Bounds a, Bounds b) { return a.c == b.c && a.e == b.e; }
        public static bool operator !=(Bounds a, Bounds b) { return !(a == b); }

        public bool Equals(Bounds o) { return c.Equals(o.c) && e.Equals(o.e); }
        public override bool Equals(object o) { return o is Bounds && Equals((Bounds)o); }
        public override int GetHashCode() { return HashCode.Combine(c, e); }
        public override string ToString() { return "Center: " + c + ", Extents: " + e; }
    }

    public struct Ray
    {
        Vector3 o, d;

        public Ray(Vector3 origin, Vector3 direction)
        {
            o = origin;
            d = direction.normalized;
        }

        public Vector3 origin { get { return o; } set { o = value; } }
        public Vector3 direction { get { return d; } set { d = value.normalized; } }

        public Vector3 GetPoint(float distance) { return o + d * distance; }

        public override string ToString() { return "Origin: " + o + ", Dir: " + d; }
    }

    public struct RaycastHit
    {
        public Vector3 point { get; set; }
        public Vector3 normal { get; set; }
        public float distance { get; set; }
        public Collider collider { get; set; }
        public Transform transform { get { return collider == null ? null : collider.transform; } }
    }

    // Casts test every enabled BoxCollider (in the box's own space, so rotation and scale count) and MeshCollider (its
    // mesh's triangles, front faces only, as the engine's default) of an active object whose layer is in the mask;
    // hits come nearest first.
    public static class Physics
    {
        public const int DefaultRaycastLayers = ~IgnoreRaycastLayer;
        public const int IgnoreRaycastLayer = 1 << 2;
        public const int AllLayers = -1;

        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance = Mathf.Infinity,
            int layerMask = DefaultRaycastLayers)
        {
            var hits = RaycastAll(ray, maxDistance, layerMask);
            hitInfo = hits.Length > 0 ? hits[0] : default(RaycastHit);
            return hits.Length > 0;
        }

        public static bool Raycast(Ray ray, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
        {
            return RaycastAll(ray, maxDistance, layerMask).Length > 0;
        }

        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo,
            float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
        {
            return Raycast(new Ray(origin, direction), out hitInfo, maxDistance, layerMask);
        }

        public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance = Mathf.Infinity,
            int layerMask = DefaultRaycastLayers)
        {
            return Raycast(new Ray(origin, direction), maxDistance, layerMask);
        }

        public static RaycastHit[] RaycastAll(Ray ray, float maxDistance = Mathf.Infinity,
            int layerMask = DefaultRaycastLayers)
        {
            var hits = new List<RaycastHit>();
            foreach (Collider c in Object.FindObjectsOfType(typeof(Collider)))
            {
                if (!c.enabled || (layerMask & (1 << c.gameObject.layer)) == 0)
                {
                    continue;
                }
                if (c is MeshCollider mc)
                {
                    RaycastMesh(ray, maxDistance, mc, hits);
                }
                if (!(c is BoxCollider box))
                {
                    continue;
                }
                Matrix4x4 toLocal = box.transform.worldToLocalMatrix;
                Vector3 o = toLocal.MultiplyPoint3x4(ray.origin), d = toLocal.MultiplyVector(ray.direction);
                Vector3 min = box.center - box.size * 0.5f, max = box.center + box.size * 0.5f;
                float near = 0f, far = maxDistance;
                int axis = -1;
                for (int i = 0; i < 3 && near <= far; i++)
                {
                    if (Mathf.Abs(d[i]) < 1e-8f)
                    {
                        if (o[i] < min[i] || o[i] > max[i]) near = far + 1;
                        continue;
                    }
                    float a = (min[i] - o[i]) / d[i], b = (max[i] - o[i]) / d[i];
                    if (a > b) { float t = a; a = b; b = t; }
                    if (a > near) { near = a; axis = i; }
                    far = Mathf.Min(far, b);
                }
                if (near > far)
                {
                    continue;
                }
                Vector3 n = Vector3.zero;
                if (axis >= 0) n[axis] = -Mathf.Sign(d[axis]);
                hits.Add(new RaycastHit { point = ray.GetPoint(near), distance = near, collider = box,
                    normal = box.transform.localToWorldMatrix.MultiplyVector(n).normalized });
            }
            hits.Sort((x, y) => x.distance.CompareTo(y.distance));
            return hits.ToArray();
        }

        // The nearest front face (clockwise seen from the ray) of the world-placed triangles the ray crosses.
        static void RaycastMesh(Ray ray, float maxDistance, MeshCollider mc, List<RaycastHit> hits)
        {
            if (mc.sharedMesh == null)
            {
                return;
            }
            Matrix4x4 toWorld = mc.transform.localToWorldMatrix;
            Vector3[] v = Array.ConvertAll(mc.sharedMesh.vertices, p => toWorld.MultiplyPoint3x4(p));
            int[] t = mc.sharedMesh.triangles;
            RaycastHit? best = null;
            for (int i = 0; i + 2 < t.Length; i += 3)
            {
                Vector3 a = v[t[i]], e1 = v[t[i + 1]] - a, e2 = v[t[i + 2]] - a, p = Vector3.Cross(ray.direction, e2);
                float det = Vector3.Dot(e1, p);
                if (det < 1e-8f)
                {
                    continue;
                }
                Vector3 s = ray.origin - a, q = Vector3.Cross(s, e1);
                float u = Vector3.Dot(s, p) / det, w = Vector3.Dot(ray.direction, q) / det, d = Vector3.Dot(e2, q) / det;
                if (u >= 0f && w >= 0f && u + w <= 1f && d >= 0f && d <= maxDistance && (best == null || d < best.Value.distance))
                {
                    best = new RaycastHit { point = ray.GetPoint(d), distance = d, collider = mc, normal = Vector3.Cross(e1, e2).normalized };
                }
            }
            if (best != null)
            {
                hits.Add(best.Value);
            }
        }
    }

    // The project's layer table is not part of the repository: Unity's built-in layers are known and every other
    // name the code asks for gets the next free user layer (8..31) the first time, so each name keeps one index.
    public struct LayerMask
    {
        static readonly string[] names = new string[32];
        static readonly Dictionary<string, int> byName = new Dictionary<string, int>();

        static LayerMask()
        {
            Set(0, "Default");
            Set(1, "TransparentFX");
            Set(2, "Ignore Raycast");
            Set(4, "Water");
            Set(5, "UI");
        }

        static void Set(int layer, string name)
        {
            names[layer] = name;
            byName[name] = layer;
        }

        public int value { get; set; }

        public static implicit operator int(LayerMask m) { return m.value; }
        public static implicit operator LayerMask(int v) { return new LayerMask { value = v }; }

        public static int NameToLayer(string layerName)
        {
            if (string.IsNullOrEmpty(layerName))
            {
                return -1;
            }
            lock (names)
            {
                if (byName.TryGetValue(layerName, out int layer))
                {
                    return layer;
                }
                for (int i = 8; i < 32; i++)
                {
                    if (names[i] == null)
                    {
                        Set(i, layerName);
                        return i;
                    }
                }
                return -1;
            }
        }

        public static string LayerToName(int layer)
        {
            return layer >= 0 && layer < 32 && names[layer] != null ? names[layer] : "";
        }

        public static int GetMask(params string[] layerNames)
        {
            int m = 0;
            foreach (string n in layerNames)
            {
                int l = NameToLayer(n);
                if (l >= 0)
                {
                    m |= 1 << l;
                }
            }
            return m;
        }
    }
}
