// Stand-in for the Unity engine's assets (Texture, Texture2D, RenderTexture, Sprite, Shader, Material,
// MaterialPropertyBlock, Mesh, AudioClip, AnimationClip): plain, only what the game calls. No renderer: assets hold
// their data as plain state; textures keep a pixel array in memory.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum FilterMode { Point = 0, Bilinear = 1, Trilinear = 2 }

    public enum TextureWrapMode { Repeat = 0, Clamp = 1 }

    public enum TextureFormat { Alpha8 = 1, ARGB4444 = 2, RGB24 = 3, RGBA32 = 4, ARGB32 = 5, RGB565 = 7 }

    public enum RenderTextureFormat { ARGB32 = 0, Depth = 1, ARGBHalf = 2, Default = 7 }

    public enum RenderTextureReadWrite { Default = 0, Linear = 1, sRGB = 2 }

    public class Texture : Object
    {
        internal int w, h;
        internal Color[] pixels;

        public virtual int width { get { return w; } }
        public virtual int height { get { return h; } }
        public FilterMode filterMode { get; set; } = FilterMode.Bilinear;
        public TextureWrapMode wrapMode { get; set; }
        public int anisoLevel { get; set; } = 1;

        internal void Resize(int width, int height)
        {
            w = Math.Max(0, width);
            h = Math.Max(0, height);
            pixels = null;
        }

        // Blank (clear) until written.
        internal Color[] Pixels { get { return pixels ?? (pixels = new Color[w * h]); } }
    }

    public class Texture2D : Texture
    {
        public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, true, false) { }

        public Texture2D(int width, int height, TextureFormat format, bool mipmap) : this(width, height, format, mipmap, false) { }

        public Texture2D(int width, int height, TextureFormat format, bool mipmap, bool linear)
        {
            Resize(width, height);
            this.format = format;
            name = "";
        }

        public TextureFormat format { get; private set; }

        int Index(int x, int y)
        {
            if (wrapMode == TextureWrapMode.Repeat)
            {
                x = ((x % w) + w) % w;
                y = ((y % h) + h) % h;
            }
            return Mathf.Clamp(y, 0, h - 1) * w + Mathf.Clamp(x, 0, w - 1);
        }

        public Color GetPixel(int x, int y) { return w == 0 || h == 0 ? Color.clear : Pixels[Index(x, y)]; }

        public void SetPixel(int x, int y, Color c)
        {
            if (x >= 0 && y >= 0 && x < w && y < h)
            {
                Pixels[y * w + x] = c;
            }
        }

        public Color[] GetPixels() { return (Color[])Pixels.Clone(); }

        public void SetPixels(Color[] colors)
        {
            if (colors.Length != w * h)
            {
                throw new ArgumentException("Array size must be width * height");
            }
            pixels = (Color[])colors.Clone();
        }

        public void Apply() { }

        // Copies from RenderTexture.active; with no active target (the screen) there is nothing drawn to read.
        public void ReadPixels(Rect source, int destX, int destY, bool recalculateMipMaps = true)
        {
            RenderTexture src = RenderTexture.active;
            if (src == null)
            {
                return;
            }
            int sx = (int)source.x, sy = (int)source.y;
            for (int j = 0; j < (int)source.height; j++)
            {
                for (int i = 0; i < (int)source.width; i++)
                {
                    int x = sx + i, y = sy + j;
                    if (x >= 0 && y >= 0 && x < src.w && y < src.h)
                    {
                        SetPixel(destX + i, destY + j, src.Pixels[y * src.w + x]);
                    }
                }
            }
        }

        // Takes the size from a PNG or JPEG header; the pixels are not decoded (nothing here draws them) and stay
        // blank. Returns false for data that is neither.
        public bool LoadImage(byte[] data)
        {
            int iw, ih;
            if (!ImageSize(data, out iw, out ih))
            {
                return false;
            }
            Resize(iw, ih);
            format = TextureFormat.RGBA32;
            return true;
        }

        static int Be(byte[] d, int i, int n)
        {
            int v = 0;
            for (int k = 0; k < n; k++)
            {
                v = (v << 8) | d[i + k];
            }
            return v;
        }

        internal static bool ImageSize(byte[] d, out int width, out int height)
        {
            width = height = 0;
            if (d == null || d.Length < 24)
            {
                return false;
            }
            if (d[0] == 0x89 && d[1] == 'P' && d[2] == 'N' && d[3] == 'G' && d[12] == 'I' && d[13] == 'H')
            {
                width = Be(d, 16, 4);
                height = Be(d, 20, 4);
                return width > 0 && height > 0;
            }
            if (d[0] != 0xFF || d[1] != 0xD8)
            {
                return false;
            }
            int p = 2;
            while (p + 9 < d.Length && d[p] == 0xFF)
            {
                int m = d[p + 1];
                if (m >= 0xC0 && m <= 0xCF && m != 0xC4 && m != 0xC8 && m != 0xCC)
                {
                    height = Be(d, p + 5, 2);
                    width = Be(d, p + 7, 2);
                    return width > 0 && height > 0;
                }
                p += 2 + Be(d, p + 2, 2);
            }
            return false;
        }
    }

    public class RenderTexture : Texture
    {
        public static RenderTexture active { get; set; }

        public RenderTexture(int width, int height, int depth) : this(width, height, depth, RenderTextureFormat.Default) { }

        public RenderTexture(int width, int height, int depth, RenderTextureFormat format)
            : this(width, height, depth, format, RenderTextureReadWrite.Default) { }

        public RenderTexture(int width, int height, int depth, RenderTextureFormat format, RenderTextureReadWrite readWrite)
        {
            Resize(width, height);
            this.depth = depth;
            this.format = format;
            name = "";
        }

        public int depth { get; set; }
        public RenderTextureFormat format { get; set; }
        public void DiscardContents() { pixels = null; }

        internal void Clear(Color c)
        {
            Color[] p = Pixels;
            for (int i = 0; i < p.Length; i++)
            {
                p[i] = c;
            }
        }
    }

    public class Sprite : Object
    {
        public Texture2D texture { get; private set; }
        public Rect rect { get; private set; }
        public Vector2 pivot { get; private set; }
        public float pixelsPerUnit { get; private set; }

        // Local bounds in units: the rect around the pivot, scaled by pixelsPerUnit.
        public Bounds bounds
        {
            get
            {
                Vector2 size = rect.size / pixelsPerUnit;
                Vector2 c = (rect.size * 0.5f - pivot) / pixelsPerUnit;
                return new Bounds(c, new Vector3(size.x, size.y, 0.2f));
            }
        }

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit = 100f)
        {
            return new Sprite
            {
                texture = texture,
                rect = rect,
                pivot = new Vector2(pivot.x * rect.width, pivot.y * rect.height),
                pixelsPerUnit = pixelsPerUnit,
                name = ""
            };
        }
    }

    // There is no shader library: Find gives one shader object per name.
    public sealed class Shader : Object
    {
        static readonly Dictionary<string, Shader> shaders = new Dictionary<string, Shader>();

        Shader() { }

        public int renderQueue { get { return 2000; } }

        public static Shader Find(string name)
        {
            lock (shaders)
            {
                if (!shaders.TryGetValue(name, out Shader s))
                {
                    shaders[name] = s = new Shader { name = name };
                }
                return s;
            }
        }
    }

    // Property values by name; unset colours read white, unset texture scales (1, 1), other unset values 0/null.
    public class MaterialPropertyBlock
    {
        internal Dictionary<string, object> values = new Dictionary<string, object>();

        internal T Get<T>(string name, T unset) { return values.TryGetValue(name, out object v) && v is T t ? t : unset; }

        public void Clear() { values.Clear(); }
        public void SetFloat(string name, float value) { values[name] = value; }
        public void SetColor(string name, Color value) { values[name] = value; }
        public void SetVector(string name, Vector4 value) { values[name] = value; }
        public void SetMatrix(string name, Matrix4x4 value) { values[name] = value; }
        public void SetTexture(string name, Texture value) { values[name] = value; }
        public float GetFloat(string name) { return Get(name, 0f); }
        public Color GetColor(string name) { return Get(name, Color.white); }
        public Texture GetTexture(string name) { return Get<Texture>(name, null); }
    }

    public class Material : Object
    {
        internal readonly MaterialPropertyBlock props = new MaterialPropertyBlock();
        int queue = -1;

        public Material(Shader shader)
        {
            this.shader = shader;
            name = "";
        }

        public Material(Material source)
        {
            CopyPropertiesFromMaterial(source);
            shader = source.shader;
            queue = source.queue;
            name = source.name;
        }

        public Shader shader { get; set; }

        // -1 means the shader's own queue.
        public int renderQueue
        {
            get { return queue >= 0 ? queue : shader != null ? shader.renderQueue : 2000; }
            set { queue = value; }
        }

        public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }
        public Texture mainTexture { get { return GetTexture("_MainTex"); } set { SetTexture("_MainTex", value); } }
        public Vector2 mainTextureScale { get { return GetTextureScale("_MainTex"); } set { SetTextureScale("_MainTex", value); } }

        public void CopyPropertiesFromMaterial(Material m) { props.values = new Dictionary<string, object>(m.props.values); }
        public void SetFloat(string name, float value) { props.SetFloat(name, value); }
        public float GetFloat(string name) { return props.GetFloat(name); }
        public void SetColor(string name, Color value) { props.SetColor(name, value); }
        public Color GetColor(string name) { return props.GetColor(name); }
        public void SetVector(string name, Vector4 value) { props.SetVector(name, value); }
        public void SetTexture(string name, Texture value) { props.SetTexture(name, value); }
        public Texture GetTexture(string name) { return props.GetTexture(name); }
        public void SetTextureScale(string name, Vector2 value) { props.values[name + "\u0001scale"] = value; }
        public Vector2 GetTextureScale(string name) { return props.Get(name + "\u0001scale", Vector2.one); }

        // The material that Graphics.DrawMeshNow draws with.
        public bool SetPass(int pass)
        {
            Graphics.pass = this;
            return shader != null;
        }
    }

    public sealed class Mesh : Object
    {
        Vector3[] v = new Vector3[0], n = new Vector3[0];
        Vector2[] uv0 = new Vector2[0], uv1 = new Vector2[0];
        Color[] c = new Color[0];
        int[] t = new int[0];

        public Mesh() { name = ""; }

        static T[] Copy<T>(T[] a) { return a == null ? new T[0] : (T[])a.Clone(); }

        public Vector3[] vertices { get { return Copy(v); } set { v = Copy(value); } }
        public Vector3[] normals { get { return Copy(n); } set { n = Copy(value); } }
        public Vector2[] uv { get { return Copy(uv0); } set { uv0 = Copy(value); } }
        public Vector2[] uv2 { get { return Copy(uv1); } set { uv1 = Copy(value); } }
        public Color[] colors { get { return Copy(c); } set { c = Copy(value); } }
        public Color32[] colors32
        {
            get { return Array.ConvertAll(c, x => (Color32)x); }
            set { c = value == null ? new Color[0] : Array.ConvertAll(value, x => (Color)x); }
        }
        // Assigning triangles recalculates the bounds, as in the engine.
        public int[] triangles { get { return Copy(t); } set { t = Copy(value); RecalculateBounds(); } }
        public Bounds bounds { get; set; }

        public void Clear()
        {
            v = new Vector3[0];
            n = new Vector3[0];
            uv0 = new Vector2[0];
            uv1 = new Vector2[0];
            c = new Color[0];
            t = new int[0];
            bounds = default(Bounds);
        }

        public void RecalculateBounds()
        {
            if (v.Length == 0)
            {
                bounds = default(Bounds);
                return;
            }
            Bounds b = new Bounds(v[0], Vector3.zero);
            foreach (Vector3 p in v)
            {
                b.Encapsulate(p);
            }
            bounds = b;
        }

        // Each vertex gets the normalized sum of the normals of the triangles that use it (clockwise front faces).
        public void RecalculateNormals()
        {
            Vector3[] r = new Vector3[v.Length];
            for (int i = 0; i + 2 < t.Length; i += 3)
            {
                int a = t[i], b = t[i + 1], d = t[i + 2];
                if (a >= v.Length || b >= v.Length || d >= v.Length)
                {
                    continue;
                }
                Vector3 f = Vector3.Cross(v[b] - v[a], v[d] - v[a]);
                r[a] += f;
                r[b] += f;
                r[d] += f;
            }
            for (int i = 0; i < r.Length; i++)
            {
                r[i] = r[i].normalized;
            }
            n = r;
        }

        internal Mesh Clone()
        {
            return new Mesh { v = v, n = n, uv0 = uv0, uv1 = uv1, c = c, t = t, bounds = bounds, name = name + " Instance" };
        }
    }

    public sealed class AudioClip : Object
    {
        AudioClip() { }

        public int samples { get; private set; }
        public int channels { get; private set; }
        public int frequency { get; private set; }
        public float length { get { return frequency > 0 ? (float)samples / frequency : 0f; } }

        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
        {
            return new AudioClip { name = name, samples = lengthSamples, channels = channels, frequency = frequency };
        }
    }

    public sealed class AnimationClip : Object
    {
        public AnimationClip() { name = ""; }

        public float length { get; set; }
    }
}
