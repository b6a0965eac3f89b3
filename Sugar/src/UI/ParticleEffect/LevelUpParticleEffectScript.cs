/*
 * Draws a level-up burst as a UI graphic. Each LateUpdate spawns particles at random points in its
 * own rect, steps them and marks the vertices dirty, and OnPopulateMesh copies one quad per live
 * particle into the mesh. Particles live in a pooled array whose first activeParticles entries are
 * alive; dead ones are swapped past that count and their objects reused by later spawns.
 * Positions, spawn region and kill line are all in this RectTransform's local space, and particles
 * die once they fall below the bottom of the enclosing canvas.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

using Random = UnityEngine.Random;
using Debug = UnityEngine.Debug;

namespace Sugar.UI.ParticleEffect
{
    [RequireComponent(typeof(CanvasRenderer))]
    [RequireComponent(typeof(RectTransform))]
    public class LevelUpParticleEffectScript : Graphic
    {
        public Texture texture;

        public int frameColumns;

        public int frameRows;

        public float minFrameChangeRate;

        public float maxFrameChangeRate;

        public int maxParticles;

        public float emissionRate;

        public float minSize;

        public float maxSize;

        public Vector2 minSpeed;

        public Vector2 maxSpeed;

        public float minRotation;

        public float maxRotation;

        public float minAngularVelocity;

        public float maxAngularVelocity;

        public Color color1A;

        public Color color1B;

        public Color color2A;

        public Color color2B;

        /// <summary>
        /// Slots from activeParticles upward hold dead or never-used entries.
        /// </summary>
        private LevelUpParticle[] particles;

        private int activeParticles;

        private bool isPlaying;

        /// <summary>
        /// Packed as (xMin, xMax, yMin, yMax) of this rect, read as x..y for the horizontal and
        /// z..w for the vertical spawn range.
        /// </summary>
        private Vector4 spawnRegion;

        /// <summary>
        /// Local y of the canvas's bottom edge, copied into every spawned particle.
        /// </summary>
        private float killLine;

        private int frameCount;

        /// <summary>
        /// Shared by all particles; each entry is one frame's (xMin, xMax, yMin, yMax) UV
        /// rectangle.
        /// </summary>
        private Vector4[] frameUVs;

        public override Texture mainTexture
        {
            get
            {
                // Falls back to the base graphic's texture when none is assigned.
                if (texture == null)
                    return base.mainTexture;
                return texture;
            }
        }

        public int ActiveParticles
        {
            get { return activeParticles; }
        }

        protected override void Start()
        {
            base.Start();
            Play();
        }

        protected void LateUpdate()
        {
            // This is called to early for it to work in the Update() function
            if (isPlaying)
            {
                float deltaTime = Time.deltaTime;
                SpawnParticles(deltaTime);
                UpdateParticles(deltaTime);
            }
        }

        protected override void OnPopulateMesh(Mesh m)
        {
            // The helper is disposed once it has filled the mesh; while stopped it stays empty, so
            // the mesh gets no quads.
            using (VertexHelper vh = new VertexHelper())
            {
                if (isPlaying)
                {
                    // One four-vertex buffer is refilled for each particle instead of allocating
                    // per particle.
                    UIVertex[] vertices = new UIVertex[4];
                    for (int i = 0; i < activeParticles; ++i)
                    {
                        // Fetch vertices from dynamic array of structs (avoids the extra heap allocations )
                        vertices[0] = particles[i].uivert0;
                        vertices[1] = particles[i].uivert1;
                        vertices[2] = particles[i].uivert2;
                        vertices[3] = particles[i].uivert3;

                        // Would be faster to create own mesh in CPU and then just draw it but can't avoid this extra copy here
                        vh.AddUIVertexQuad(vertices);
                    }
                }
                // Fill the mesh, its really just a glorified (slow) function to copy the vertices into the mesh. We're just implementing our own drawing
                vh.FillMesh(m);
            }
        }

        public void Play()
        {
            // So that particles can be created before Start is called (useful to cache a set of particle systems).
            // Does not handle the actual playing of the particle though, which is delayed to Start.
            if (particles == null || particles.Length != maxParticles)
            {
                // The pool is rebuilt only when missing or when maxParticles changed; otherwise
                // live particles carry on where they were.
                Initialize();
            }
            isPlaying = true;
        }

        public void Stop()
        {
            // Spawning and stepping halt but particles are kept; any mesh rebuild while stopped
            // draws none of them.
            isPlaying = false;
        }

        public void Clear()
        {
            activeParticles = 0;
            particles = null;
            // While playing, the pool is rebuilt at once because LateUpdate would otherwise index
            // the null array; while stopped, Play rebuilds it later.
            if (isPlaying)
            {
                Initialize();
            }
            // Marks the mesh for rebuild so the cleared particles disappear.
            SetVerticesDirty();
        }

        protected void Initialize()
        {
            // Spawn region, kill line and frame UVs are read from the current layout and settings
            // only here, so later changes take effect on the next Initialize.
            SetSpawnRegion();
            SetKillLine();
            SetFrameParams();
            particles = new LevelUpParticle[maxParticles];
            activeParticles = 0;
        }

        protected void SetSpawnRegion()
        {
            Rect rect = this.rectTransform.rect;
            spawnRegion = new Vector4(rect.xMin, rect.xMax, rect.yMin, rect.yMax);
        }

        protected void SetKillLine()
        {
            // Needs a Canvas on this object or an ancestor. The canvas rect's bottom-left corner
            // goes to world space and then into this rect's space, and only its y is kept.
            Canvas canvas = GetComponentInParent<Canvas>();
            RectTransform canvasRectTransform = canvas.GetComponent<RectTransform>();

            Vector3 min = canvasRectTransform.TransformPoint(canvasRectTransform.rect.min);
            Vector3 localKillPoint = this.rectTransform.InverseTransformPoint(min);

            killLine = localKillPoint.y;
        }

        protected void SetFrameParams()
        {
            // frameColumns and frameRows must both be positive, since frameCount feeds the modulo
            // in LevelUpParticle.Update and the random start frame.
            frameCount = frameColumns * frameRows;
            frameUVs = new Vector4[frameCount];

            // Setup uv coords for each frame
            for (int i = 0; i < frameCount; ++i)
            {
                // Frames run left to right, then top to bottom, while UV y grows upward, so row 0
                // is the top band. With 4 columns and 2 rows, frame 5 is column 1, row 1: x 0.25
                // to 0.5, y 0 to 0.5.
                float xMin = (i % frameColumns) / (float)frameColumns;          // Left
                float xMax = (i % frameColumns + 1) / (float)frameColumns;      // Right
                float yMin = (frameRows - i / frameColumns - 1) / (float)frameRows; // Bottom
                float yMax = (frameRows - i / frameColumns) / (float)frameRows;     // Top
                frameUVs[i] = new Vector4(xMin, xMax, yMin, yMax);
            }
        }

        protected void SpawnParticles(float deltaTime)
        {
            // Fractional particles, particularly from low emission rates or low update rates get lost unless
            // we add an element of randomness, as we want an influx of particles over time that averages out
            // to our expected emission rate
            int countToSpawn;
            float frameSpawns = deltaTime * emissionRate;
            // Example: emissionRate 30 at 60 fps gives 0.5, so one particle spawns on about half
            // the frames.
            if (frameSpawns < 1f)
            {
                float randomValue = Random.Range(0f, 1f);
                countToSpawn = (randomValue <= frameSpawns) ? 1 : 0;
            }
            else
            {
                // From one spawn per frame upward the count is jittered by ±30% and rounded: 2.0
                // becomes a draw in 1.4 to 2.6, giving 1, 2 or 3.
                float randomCount = Random.Range(frameSpawns * 0.7f, frameSpawns * 1.3f);
                countToSpawn = (Mathf.RoundToInt(randomCount));
            }

            int max = activeParticles + countToSpawn;
            // Spawns beyond the pool size are dropped, not queued.
            if (max > maxParticles)
            {
                max = maxParticles;
            }

            for (int i = activeParticles; i < max; ++i)
            {
                // Slots past activeParticles hold dead particles parked there by UpdateParticles,
                // so their objects are reused; a null slot has not been filled since Initialize.
                LevelUpParticle particle = particles[i];
                if (particle == null)
                {
                    particle = new LevelUpParticle();
                }

                particle.position = new Vector2(Random.Range(spawnRegion.x, spawnRegion.y), Random.Range(spawnRegion.z, spawnRegion.w));
                particle.velocity = new Vector2(Random.Range(minSpeed.x, maxSpeed.x), Random.Range(minSpeed.y, maxSpeed.y));
                particle.rotation = Random.Range(minRotation, maxRotation);
                particle.angularVelocity = Random.Range(minAngularVelocity, maxAngularVelocity);
                particle.size = Random.Range(minSize, maxSize);
                // The integer overload excludes 2, so one of the two color ranges is chosen with
                // even odds, and each channel is then drawn within it.
                int randLerp = Random.Range(0, 2);
                if (randLerp == 0)
                {
                    particle.color = new Color(Random.Range(color1A.r, color1B.r),
                                               Random.Range(color1A.g, color1B.g),
                                               Random.Range(color1A.b, color1B.b),
                                               Random.Range(color1A.a, color1B.a));
                }
                else
                {
                    particle.color = new Color(Random.Range(color2A.r, color2B.r),
                                               Random.Range(color2A.g, color2B.g),
                                               Random.Range(color2A.b, color2B.b),
                                               Random.Range(color2A.a, color2B.a));
                }
                particle.frameCount = frameCount;
                // A random start frame keeps particles from animating in step.
                particle.currentFrame = Random.Range(0, frameCount);
                particle.frameChangeRate = Random.Range(minFrameChangeRate, maxFrameChangeRate);
                particle.killLine = killLine;
                particle.frameUVs = frameUVs;
                particle.dead = false;

                particles[i] = particle;
                activeParticles += 1;
            }
        }

        protected void UpdateParticles(float deltaTime)
        {
            // Walking down lets a dead particle trade places with the last live one, which was
            // already stepped this frame, so none is skipped or stepped twice. With 5 active, if
            // index 2 dies the count drops to 4, index 4 moves into 2, and the dead one goes to 4
            // for reuse.
            for (int i = activeParticles - 1; i >= 0; --i)
            {
                LevelUpParticle particle = particles[i];
                particle.Update(deltaTime);

                if (particle.dead)
                {
                    activeParticles -= 1;
                    if (i < activeParticles)
                    {
                        particles[i] = particles[activeParticles];
                        particles[activeParticles] = particle;
                    }
                }
            }
            // Dirtying every frame makes the graphic rebuild its mesh through OnPopulateMesh.
            SetVerticesDirty();
        }
    }
}
