// Stand-in for the Unity engine's non-UI components (renderers, mesh filter, colliders, Camera, Canvas,
// CanvasGroup, CanvasRenderer, AudioSource, Animation, Animator, ParticleSystem, TextMesh): plain, only what the game
// calls. No renderer, no physics world, no audio output: components hold plain state, do real math from their
// transform, and time-based state (sounds, animations, particles) follows the engine's clock.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.Rendering;

namespace UnityEngine
{
    public class Renderer : Component
    {
        Material[] shared = new Material[0];
        [NonSerialized] Material[] own;
        MaterialPropertyBlock block;

        public bool enabled { get; set; } = true;
        public int sortingOrder { get; set; }
        public string sortingLayerName { get; set; } = "Default";
        public bool receiveShadows { get; set; } = true;
        public ShadowCastingMode shadowCastingMode { get; set; } = ShadowCastingMode.On;

        public Material sharedMaterial
        {
            get { return shared.Length > 0 ? shared[0] : null; }
            set { sharedMaterials = new[] { value }; }
        }

        public Material[] sharedMaterials
        {
            get { return (Material[])shared.Clone(); }
            set { shared = value == null ? new Material[0] : (Material[])value.Clone(); own = null; }
        }

        // Reading gives this renderer its own copies of the shared materials, as the engine does. A renderer with no
        // material (a placeholder's) gets a blank one.
        public Material[] materials
        {
            get
            {
                if (shared.Length == 0)
                {
                    shared = new[] { new Material(Shader.Find("Standard")) };
                }
                if (own == null)
                {
                    own = Array.ConvertAll(shared, m => m == null ? null : new Material(m) { name = m.name + " (Instance)" });
                    shared = (Material[])own.Clone();
                }
                return (Material[])own.Clone();
            }
            set { sharedMaterials = value; own = (Material[])shared.Clone(); }
        }

        public Material material
        {
            get { return materials[0]; }
            set { materials = new[] { value }; }
        }

        public void SetPropertyBlock(MaterialPropertyBlock properties)
        {
            block = new MaterialPropertyBlock();
            if (properties != null)
            {
                block.values = new Dictionary<string, object>(properties.values);
            }
        }

        // World-space box around what this renderer draws.
        public Bounds bounds { get { return WorldBounds(transform, LocalBounds()); } }

        internal virtual Bounds LocalBounds()
        {
            MeshFilter f = GetComponent<MeshFilter>();
            return f != null && f.sharedMesh != null ? f.sharedMesh.bounds : default(Bounds);
        }

        internal static Bounds WorldBounds(Transform t, Bounds local)
        {
            if (t == null)
            {
                return local;
            }
            Matrix4x4 m = t.localToWorldMatrix;
            Vector3 c = local.center, e = local.extents;
            Bounds b = new Bounds(m.MultiplyPoint3x4(c), Vector3.zero);
            for (int i = 0; i < 8; i++)
            {
                b.Encapsulate(m.MultiplyPoint3x4(c + new Vector3((i & 1) == 0 ? -e.x : e.x, (i & 2) == 0 ? -e.y : e.y,
                    (i & 4) == 0 ? -e.z : e.z)));
            }
            return b;
        }
    }

    public class MeshRenderer : Renderer
    {
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite { get; set; }
        public Color color { get; set; } = Color.white;

        internal override Bounds LocalBounds() { return sprite != null ? sprite.bounds : default(Bounds); }
    }

    public sealed class MeshFilter : Component
    {
        [NonSerialized] Mesh own;

        public Mesh sharedMesh { get; set; }

        // Reading gives this filter its own copy of a shared mesh, as the engine does; none yet gives a new empty one.
        public Mesh mesh
        {
            get
            {
                if (sharedMesh == null)
                {
                    sharedMesh = own = new Mesh();
                }
                else if (sharedMesh != own)
                {
                    sharedMesh = own = sharedMesh.Clone();
                }
                return own;
            }
            set { sharedMesh = own = value; }
        }
    }

    public class Collider : Component
    {
        public bool enabled { get; set; } = true;
        public bool isTrigger { get; set; }

        // World-space box around the collider; empty at the position when disabled, as in the engine.
        public Bounds bounds
        {
            get { return enabled ? Renderer.WorldBounds(transform, LocalBounds()) : new Bounds(transform.position, Vector3.zero); }
        }

        internal virtual Bounds LocalBounds() { return default(Bounds); }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center { get; set; }
        public Vector3 size { get; set; } = Vector3.one;

        internal override Bounds LocalBounds() { return new Bounds(center, size); }
    }

    public class MeshCollider : Collider
    {
        public Mesh sharedMesh { get; set; }

        internal override Bounds LocalBounds() { return sharedMesh != null ? sharedMesh.bounds : default(Bounds); }
    }

    public enum CameraClearFlags { Skybox = 1, SolidColor = 2, Depth = 3, Nothing = 4 }

    public enum RenderMode { ScreenSpaceOverlay = 0, ScreenSpaceCamera = 1, WorldSpace = 2 }

    // Projection math from the transform (position and rotation) and the settings; screen size from Screen or the
    // target texture. Rendering draws nothing: it clears the target and runs the object's OnPostRender.
    public class Camera : Behaviour
    {
        public bool orthographic { get; set; }
        public float orthographicSize { get; set; } = 5f;
        public float fieldOfView { get; set; } = 60f;
        public float nearClipPlane { get; set; } = 0.3f;
        public float farClipPlane { get; set; } = 1000f;
        public float depth { get; set; }
        public int cullingMask { get; set; } = -1;
        public CameraClearFlags clearFlags { get; set; } = CameraClearFlags.Skybox;
        public Color backgroundColor { get; set; } = new Color(0.19215687f, 0.3019608f, 0.4745098f, 0f);
        public bool hdr { get; set; }
        public RenderTexture targetTexture { get; set; }

        public int pixelWidth { get { return targetTexture != null ? targetTexture.width : Screen.width; } }
        public int pixelHeight { get { return targetTexture != null ? targetTexture.height : Screen.height; } }
        public float aspect { get { return pixelHeight > 0 ? (float)pixelWidth / pixelHeight : 1f; } }

        // Half the view's height at the given distance in front of the camera.
        float HalfHeight(float z) { return orthographic ? orthographicSize : z * Mathf.Tan(fieldOfView * Mathf.Deg2Rad * 0.5f); }

        Vector3 ToLocal(Vector3 world) { return Quaternion.Inverse(transform.rotation) * (world - transform.position); }
        Vector3 ToWorld(Vector3 local) { return transform.position + transform.rotation * local; }

        public Vector3 WorldToViewportPoint(Vector3 world)
        {
            Vector3 l = ToLocal(world);
            float hh = HalfHeight(l.z);
            if (hh == 0f)
            {
                return new Vector3(0.5f, 0.5f, l.z);
            }
            return new Vector3(0.5f + l.x / (hh * aspect) * 0.5f, 0.5f + l.y / hh * 0.5f, l.z);
        }

        public Vector3 ViewportToWorldPoint(Vector3 v)
        {
            float hh = HalfHeight(v.z);
            return ToWorld(new Vector3((v.x * 2f - 1f) * hh * aspect, (v.y * 2f - 1f) * hh, v.z));
        }

        public Vector3 WorldToScreenPoint(Vector3 world) { return ViewportToScreenPoint(WorldToViewportPoint(world)); }
        public Vector3 ScreenToWorldPoint(Vector3 screen) { return ViewportToWorldPoint(ScreenToViewportPoint(screen)); }

        public Vector3 ScreenToViewportPoint(Vector3 p) { return new Vector3(p.x / pixelWidth, p.y / pixelHeight, p.z); }
        public Vector3 ViewportToScreenPoint(Vector3 p) { return new Vector3(p.x * pixelWidth, p.y * pixelHeight, p.z); }

        public Ray ViewportPointToRay(Vector3 v)
        {
            Vector3 start = ViewportToWorldPoint(new Vector3(v.x, v.y, nearClipPlane));
            Vector3 dir = orthographic ? transform.rotation * Vector3.forward : start - transform.position;
            return new Ray(start, dir);
        }

        public Ray ScreenPointToRay(Vector3 p) { return ViewportPointToRay(ScreenToViewportPoint(p)); }

        // The camera whose Render runs (Graphics.DrawMeshNow draws as it sees).
        internal static Camera rendering;

        public void Render()
        {
            RenderTexture previous = RenderTexture.active;
            RenderTexture.active = targetTexture;
            rendering = this;
            if (targetTexture != null && clearFlags == CameraClearFlags.SolidColor)
            {
                targetTexture.Clear(backgroundColor);
            }
            try
            {
                foreach (MonoBehaviour b in GetComponents<MonoBehaviour>())
                {
                    MethodInfo m = b.GetType().GetMethod("OnPostRender", BindingFlags.Instance | BindingFlags.Public
                        | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
                    if (b.enabled && m != null)
                    {
                        m.Invoke(b, null);
                    }
                }
            }
            finally
            {
                RenderTexture.active = previous;
                rendering = null;
            }
        }
    }

    public sealed class Canvas : Behaviour
    {
        public RenderMode renderMode { get; set; } = RenderMode.ScreenSpaceOverlay;
        public int sortingOrder { get; set; }
        public string sortingLayerName { get; set; } = "Default";
        public Camera worldCamera { get; set; }
        public float planeDistance { get; set; } = 100f;
        public bool overrideSorting { get; set; }
        public float scaleFactor { get; set; } = 1f;
    }

    public sealed class CanvasGroup : Behaviour
    {
        public float alpha { get; set; } = 1f;
        public bool interactable { get; set; } = true;
        public bool blocksRaycasts { get; set; } = true;
    }

    public sealed class CanvasRenderer : Component
    {
    }

    // No audio output: a clip "plays" for its length in real time (looping clips until stopped).
    public sealed class AudioSource : Behaviour
    {
        bool playing, paused;
        float start, pausedAt;

        public AudioClip clip { get; set; }
        public float volume { get; set; } = 1f;
        public bool loop { get; set; }
        public int priority { get; set; } = 128;
        public float spatialBlend { get; set; }

        static float Now { get { return Time.realtimeSinceStartup; } }

        float Elapsed { get { return (paused ? pausedAt : Now) - start; } }

        public bool isPlaying
        {
            get { return playing && !paused && clip != null && (loop || Elapsed < clip.length); }
        }

        public void Play()
        {
            playing = true;
            paused = false;
            start = Now;
        }

        public void Stop() { playing = paused = false; }

        public void Pause()
        {
            if (playing && !paused)
            {
                paused = true;
                pausedAt = Now;
            }
        }

        public void UnPause()
        {
            if (paused)
            {
                start += Now - pausedAt;
                paused = false;
            }
        }

        // A one-shot overlaps the current clip and changes nothing here.
        public void PlayOneShot(AudioClip clip) { }
        public void PlayOneShot(AudioClip clip, float volumeScale) { }
    }

    // Legacy animation: the default clip "plays" for its length on the engine's clock; nothing is animated.
    public sealed class Animation : Behaviour
    {
        bool playing;
        float start;

        public AnimationClip clip { get; set; }

        public bool isPlaying { get { return playing && clip != null && Time.time - start < clip.length; } }

        public bool Play()
        {
            if (clip == null)
            {
                return false;
            }
            playing = true;
            start = Time.time;
            return true;
        }

        public void Stop() { playing = false; }
        public void Rewind() { start = Time.time; }
        public void Sample() { }
    }

    public sealed class Animator : Behaviour
    {
        readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();

        public bool GetBool(string name) { return bools.TryGetValue(name, out bool v) && v; }
        public void SetBool(string name, bool value) { bools[name] = value; }
    }

    // A plain simulation on the engine's clock, advanced whenever it is read: particles are emitted at emissionRate
    // for `duration` seconds (for ever when looping), move by their velocity and die after their lifetime. Plays from
    // creation (play on awake).
    public sealed class ParticleSystem : Component
    {
        public struct Particle
        {
            public Vector3 position { get; set; }
            public Vector3 velocity { get; set; }
            public float lifetime { get; set; }
            public float startLifetime { get; set; }
            public float size { get; set; }
            public Color32 color { get; set; }
        }

        public struct Burst
        {
            public float time;
            public short minCount, maxCount;
        }

        List<Particle> live = new List<Particle>();
        bool playing = true;
        float t, last = Time.time, pending;

        public float duration { get; set; } = 5f;
        public bool loop { get; set; }
        public float emissionRate { get; set; } = 10f;
        public float startLifetime { get; set; } = 5f;
        public float startSpeed { get; set; } = 5f;
        public float startSize { get; set; } = 1f;
        public Color startColor { get; set; } = Color.white;
        public int maxParticles { get; set; } = 1000;

        public int particleCount { get { Advance(); return live.Count; } }
        public bool isPlaying { get { Advance(); return playing; } }
        public bool isStopped { get { Advance(); return !playing; } }

        bool Emitting { get { return playing && (loop || t < duration); } }

        void Advance()
        {
            float now = Time.time, dt = now - last;
            last = now;
            if (dt <= 0f)
            {
                return;
            }
            for (int i = live.Count - 1; i >= 0; i--)
            {
                Particle p = live[i];
                p.lifetime -= dt;
                p.position += p.velocity * dt;
                if (p.lifetime <= 0f)
                {
                    live.RemoveAt(i);
                }
                else
                {
                    live[i] = p;
                }
            }
            if (Emitting)
            {
                float span = loop ? dt : Mathf.Min(dt, duration - t);
                t += dt;
                pending += emissionRate * span;
                Emit((int)pending);
                pending -= (int)pending;
            }
            if (playing && !loop && t >= duration && live.Count == 0)
            {
                playing = false;
            }
        }

        public void Emit(int count)
        {
            for (int i = 0; i < count && live.Count < maxParticles; i++)
            {
                live.Add(new Particle
                {
                    velocity = Random.onUnitSphere * startSpeed,
                    lifetime = startLifetime,
                    startLifetime = startLifetime,
                    size = startSize,
                    color = startColor
                });
            }
        }

        public bool IsAlive()
        {
            Advance();
            return Emitting || live.Count > 0;
        }

        public void Play()
        {
            Advance();
            if (!playing)
            {
                t = 0f;
                playing = true;
            }
        }

        // Stops emitting; living particles run out their lifetime.
        public void Stop()
        {
            Advance();
            playing = false;
        }

        public int GetParticles(Particle[] particles)
        {
            Advance();
            int n = Math.Min(particles.Length, live.Count);
            live.CopyTo(0, particles, 0, n);
            return n;
        }

        public void SetParticles(Particle[] particles, int size)
        {
            Advance();
            live = new List<Particle>();
            for (int i = 0; i < size && i < particles.Length; i++)
            {
                if (particles[i].lifetime > 0f)
                {
                    live.Add(particles[i]);
                }
            }
        }
    }

    public sealed class TextMesh : Component
    {
    }
}
