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

    // No renderer: drawing calls draw nothing.
    public static class Graphics
    {
        public static void DrawMeshNow(Mesh mesh, Matrix4x4 matrix) { }
        public static void DrawMeshNow(Mesh mesh, Vector3 position, Quaternion rotation) { }
    }
}

namespace UnityEngine.Rendering
{
    public enum ShadowCastingMode { Off = 0, On = 1, TwoSided = 2, ShadowsOnly = 3 }
}
