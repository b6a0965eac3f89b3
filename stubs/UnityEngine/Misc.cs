// Stand-in for small Unity engine types (Random, AnimationCurve, Keyframe, Graphics, UIVertex, enums,
// UnityEngine.Rendering): plain, only what the game calls, real math and real state.
using System;

namespace UnityEngine
{
    public enum Space { World = 0, Self = 1 }

    public enum TextAnchor
    {
        UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight
    }

    public static class Random
    {
        static System.Random rng = new System.Random();

        public static void InitState(int seed) { rng = new System.Random(seed); }

        // Integer range: max exclusive (min when max <= min).
        public static int Range(int min, int max) { return max <= min ? min : rng.Next(min, max); }

        // Float range: both ends inclusive.
        public static float Range(float min, float max) { return min + (max - min) * value; }

        public static float value { get { return (float)(rng.Next(0, 16777217) / 16777216.0); } }

        public static Vector3 onUnitSphere
        {
            get
            {
                float z = Range(-1f, 1f), a = Range(0f, 2f * Mathf.PI), r = Mathf.Sqrt(1f - z * z);
                return new Vector3(r * Mathf.Cos(a), r * Mathf.Sin(a), z);
            }
        }

        public static Vector3 insideUnitSphere { get { return onUnitSphere * Mathf.Pow(value, 1f / 3f); } }
    }

    public struct Keyframe
    {
        public float time, value, inTangent, outTangent;

        public Keyframe(float time, float value) : this(time, value, 0f, 0f) { }

        public Keyframe(float time, float value, float inTangent, float outTangent)
        {
            this.time = time;
            this.value = value;
            this.inTangent = inTangent;
            this.outTangent = outTangent;
        }
    }

    // Cubic Hermite between keys, clamped outside the first and last key.
    [Serializable]
    public class AnimationCurve
    {
        Keyframe[] k;

        public AnimationCurve(params Keyframe[] keys) { this.keys = keys; }
        public AnimationCurve() : this(new Keyframe[0]) { }

        public Keyframe[] keys
        {
            get { return (Keyframe[])k.Clone(); }
            set
            {
                k = (Keyframe[])(value ?? new Keyframe[0]).Clone();
                Array.Sort(k, (a, b) => a.time.CompareTo(b.time));
            }
        }

        public float Evaluate(float t)
        {
            if (k.Length == 0)
            {
                return 0f;
            }
            if (t <= k[0].time)
            {
                return k[0].value;
            }
            if (t >= k[k.Length - 1].time)
            {
                return k[k.Length - 1].value;
            }
            int i = 1;
            while (k[i].time < t)
            {
                i++;
            }
            Keyframe a = k[i - 1], b = k[i];
            float dt = b.time - a.time;
            if (dt <= 0f || float.IsInfinity(a.outTangent) || float.IsInfinity(b.inTangent))
            {
                return a.value;
            }
            float s = (t - a.time) / dt, s2 = s * s, s3 = s2 * s;
            return (2f * s3 - 3f * s2 + 1f) * a.value + (s3 - 2f * s2 + s) * a.outTangent * dt
                + (-2f * s3 + 3f * s2) * b.value + (s3 - s2) * b.inTangent * dt;
        }
    }

    public struct UIVertex
    {
        public Vector3 position;
        public Vector3 normal;
        public Vector4 tangent;
        public Color32 color;
        public Vector2 uv0;
        public Vector2 uv1;

        public static UIVertex simpleVert
        {
            get
            {
                return new UIVertex { normal = Vector3.back, tangent = new Vector4(1f, 0f, 0f, -1f), color = Color.white };
            }
        }
    }

    // No renderer but the immediate one: while a camera renders into a texture (Camera.Render), DrawMeshNow fills the
    // triangles of the mesh, as that camera sees them, in the colour of the material whose pass is set: its _Color,
    // or the floats _r, _g, _b where it sets them (the game's click-test shader). Textures hold no decoded pixels, so
    // a triangle covers all of its pixels.
    public static class Graphics
    {
        internal static Material pass;

        public static void DrawMeshNow(Mesh mesh, Matrix4x4 matrix)
        {
            RenderTexture target = RenderTexture.active;
            Camera camera = Camera.rendering;
            if (target == null || camera == null || pass == null)
            {
                return;
            }
            Color c = pass.props.values.ContainsKey("_r") ? new Color(pass.GetFloat("_r"), pass.GetFloat("_g"), pass.GetFloat("_b"), 1f) : pass.color;
            Vector3[] v = Array.ConvertAll(mesh.vertices, p => camera.WorldToScreenPoint(matrix.MultiplyPoint3x4(p)));
            int[] t = mesh.triangles;
            for (int k = 0; k + 2 < t.Length; k += 3)
            {
                for (int y = 0; y < target.height; y++)
                {
                    for (int x = 0; x < target.width; x++)
                    {
                        if (Inside(new Vector2(x + 0.5f, y + 0.5f), v[t[k]], v[t[k + 1]], v[t[k + 2]]))
                        {
                            target.Pixels[y * target.width + x] = c;
                        }
                    }
                }
            }
        }

        public static void DrawMeshNow(Mesh mesh, Vector3 position, Quaternion rotation)
        {
            DrawMeshNow(mesh, Matrix4x4.TRS(position, rotation, Vector3.one));
        }

        static bool Inside(Vector2 p, Vector2 a, Vector2 b, Vector2 c)
        {
            float ab = Cross(a, b, p), bc = Cross(b, c, p), ca = Cross(c, a, p);
            return ab >= 0 && bc >= 0 && ca >= 0 || ab <= 0 && bc <= 0 && ca <= 0;
        }

        static float Cross(Vector2 a, Vector2 b, Vector2 p)
        {
            return (b.x - a.x) * (p.y - a.y) - (b.y - a.y) * (p.x - a.x);
        }
    }
}

namespace UnityEngine.Rendering
{
    public enum ShadowCastingMode { Off = 0, On = 1, TwoSided = 2, ShadowsOnly = 3 }
}
