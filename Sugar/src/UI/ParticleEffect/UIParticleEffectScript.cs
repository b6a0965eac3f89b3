/*
 * A general UI particle emitter drawn as a maskable graphic and set up through module fields.
 * LateUpdate drives UpdateSystem, which advances the spawner's play time, spawns while its
 * duration allows, and ages the particles. Particles are structs in a pooled array whose first
 * activeParticles entries are alive, and OnPopulateMesh emits one quad per live particle from the
 * vertices set when it was created. Play resets the spawner's timing, and Clear drops every
 * particle, with the pool rebuilt on the next update.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

using Random = UnityEngine.Random;
using Debug = UnityEngine.Debug;

namespace Sugar.UI.ParticleEffect
{
    [RequireComponent(typeof(RectTransform))]
    [RequireComponent(typeof(CanvasRenderer))]
    public class UIParticleEffectScript : MaskableGraphic
    {
        public Texture texture;

        /// <summary>
        /// Seconds of spawning before a non-looping run stops emitting.
        /// </summary>
        public float duration;

        public bool looping;

        public bool yoyo;

        public float startDelay;

        public bool playOnAwake;

        public int maxParticles;

        public InitialModule initial;

        public EmissionModule emission;

        public ShapeModule shape;

        public VelocityOverLifetimeModule velocityOverLifetime;

        public LimitVelocityOverLifetimeModule limitVelocityOverLifetime;

        /// <summary>
        /// Entries are structs, so a copy taken out must be written back for changes to stick.
        /// </summary>
        private UIParticle[] particles;

        private int activeParticles;

        private bool isPlaying;

        /// <summary>
        /// Seconds since Play, advanced by UpdateSpawnerLifecyle.
        /// </summary>
        private float playDuration;

        private bool reverse;

        /// <summary>
        /// Set once a non-looping run passes its duration; only Play clears it.
        /// </summary>
        private bool stopSpawning;

        /// <summary>
        /// Packed as (xMin, xMax, yMin, yMax) of this rect for the horizontal and vertical spawn
        /// ranges.
        /// </summary>
        private Vector4 spawnRegion;

        private int frameCount;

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
            // Runs every frame; UpdateSystem does nothing while stopped.
            float deltaTime = Time.deltaTime;
            UpdateSystem(deltaTime);
        }

        protected override void OnPopulateMesh(VertexHelper vh)
        {
            if (isPlaying)
            {
                // Clearing first drops the previous frame's quads, so only the current live
                // particles are drawn.
                vh.Clear();
                // One buffer is refilled for each particle.
                UIVertex[] vertices = new UIVertex[4];
                for (int i = 0; i < activeParticles; ++i)
                {
                    // Fetch vertices from dynamic array of structs (avoids any extra heap allocations )
                    vertices[0] = particles[i].uivert0;
                    vertices[1] = particles[i].uivert1;
                    vertices[2] = particles[i].uivert2;
                    vertices[3] = particles[i].uivert3;

                    vh.AddUIVertexQuad(vertices);
                }
            }
        }

        public void Play()
        {
            // So that particles can be created before the Start function is called. Does not handle the
            // actual playing of the particle though, which is delayed to the Start function.
            if (particles == null || particles.Length != maxParticles)
            {
                // The pool is rebuilt only when missing or when maxParticles changed, so existing
                // particles survive a replay.
                Initialize();
            }

            // Reset all lifecycle state
            playDuration = 0f;
            // Restarts the spawner's clock and re-enables spawning even after a finished
            // non-looping run.
            reverse = false;
            stopSpawning = false;

            // Play the system
            isPlaying = true;
        }

        public void Stop()
        {
            // Halts spawning and ageing but keeps the particles.
            isPlaying = false;
        }

        public void Clear()
        {
            activeParticles = 0;
            // The pool is not rebuilt here; UpdateSystem recreates it on the next update while
            // playing.
            particles = null;
            SetVerticesDirty();
        }

        #region Main Update
        public void UpdateSystem(float deltaTime)
        {
            if (isPlaying)
            {
                // Recreates the pool after Clear.
                if (particles == null)
                {
                    Initialize();
                }
                // The lifecycle advances before spawning, so a run that reaches its duration this
                // frame spawns nothing more, and particles spawned now are aged in the same call.
                UpdateSpawnerLifecyle(deltaTime);
                if (!stopSpawning)
                {
                    SpawnParticles(deltaTime);
                }
                UpdateParticles(deltaTime);
            }
        }
        #endregion

        #region Initialization
        protected void Initialize()
        {
            // Spawn region and frame settings are read only here, so a later rect change needs a
            // new Initialize.
            SetSpawnRegion();
            SetFrameParams();
            // A new struct array starts with every entry at defaults.
            particles = new UIParticle[maxParticles];
            activeParticles = 0;
        }

        protected void SetSpawnRegion()
        {
            Rect rect = this.rectTransform.rect;
            spawnRegion = new Vector4(rect.xMin, rect.xMax, rect.yMin, rect.yMax);
        }

        protected void SetFrameParams()
        {

        }
        #endregion

        #region Lifecycle
        protected void UpdateSpawnerLifecyle(float deltaTime)
        {
            if (!reverse)
            {
                playDuration += deltaTime;
                // Example: with duration 2, no looping and 0.5 s steps, spawning stops on the
                // fourth update, when playDuration reaches 2.0; a looping run never stops.
                if (playDuration >= duration && !looping)
                {
                    stopSpawning = true;
                }
            }
            else
            {
                playDuration -= deltaTime;
            }
        }
        #endregion

        #region Spawning
        protected void SpawnParticles(float deltaTime)
        {
            // Fractional particles, particularly from low emission rates or low update rates get lost unless
            // we add an element of randomness, as we want an influx of particles over time that averages out
            // to our expected emission rate
            int countToSpawn;
            // The rate setting is read at 0; at 20 per second and 50 fps frameSpawns is 0.4, so
            // roughly two frames in five spawn one particle.
            float frameSpawns = deltaTime * emission.rate.GetValue(0f);
            if (frameSpawns < 1f)
            {
                float randomValue = Random.Range(0f, 1f);
                countToSpawn = (randomValue <= frameSpawns) ? 1 : 0;
            }
            else
            {
                // From one spawn per frame upward the count is jittered by ±30% and rounded.
                float randomCount = Random.Range(frameSpawns * 0.7f, frameSpawns * 1.3f);
                countToSpawn = (Mathf.RoundToInt(randomCount));
            }

            int max = activeParticles + countToSpawn;
            // Spawns beyond the pool size are dropped.
            if (max > maxParticles)
            {
                max = maxParticles;
            }

            for (int i = activeParticles; i < max; ++i)
            {
                // Each particle is built fresh; passing 0 samples the initial settings at their
                // start.
                particles[i] = CreateParticle(0f);
                activeParticles += 1;
            }
        }

        protected void UpdateParticles(float deltaTime)
        {
            // Update Particles reversed so that gaps can be back filled without missing particles
            for (int i = activeParticles - 1; i >= 0; --i)
            {
                // A copy of the struct: changes last only once written back or swapped into the
                // array below.
                UIParticle particle = particles[i];

                particle.currentLife += deltaTime;
                // A particle dies on the update where its age reaches its lifetime: with totalLife
                // 1.5 and 0.5 s steps that is the third update, and a lifetime of 0 or less dies
                // on its first.
                if (particle.currentLife >= particle.totalLife)
                {
                    particle.dead = true;
                }

                if (particle.dead)
                {
                    activeParticles -= 1;
                    // The dead copy is parked just past the live range, and the last live
                    // particle, already aged this frame, fills the gap.
                    if (i < activeParticles)
                    {
                        particles[i] = particles[activeParticles];
                        particles[activeParticles] = particle;
                    }
                }
                else
                {
                    // Writes the aged copy back; without it the added age would be lost.
                    particles[i] = particle;
                }
            }
            // Dirtying every update makes the graphic rebuild its mesh through OnPopulateMesh.
            SetVerticesDirty();
        }

        protected void UpdateParticle(UIParticle particle, float deltaTime)
        {
            Vector4 uv = frameUVs[particle.currentFrame];
            float cos = particle.size * Mathf.Cos( (Mathf.PI / 180f) * (particle.rotation + 45f));
            float sin = particle.size * Mathf.Sin( (Mathf.PI / 180f) * (particle.rotation + 45f));

            particle.uivert0.position.x = particle.position.x - cos;
            particle.uivert0.position.y = particle.position.y - sin;
            particle.uivert0.uv0.x = uv.x;
            particle.uivert0.uv0.y = uv.z;
            particle.uivert0.color = color;

            particle.uivert1.position.x = particle.position.x - sin;
            particle.uivert1.position.y = particle.position.y + cos;
            particle.uivert1.uv0.x = uv.x;
            particle.uivert1.uv0.y = uv.w;
            particle.uivert1.color = color;

            particle.uivert2.position.x = particle.position.x + cos;
            particle.uivert2.position.y = particle.position.y + sin;
            particle.uivert2.uv0.x = uv.y;
            particle.uivert2.uv0.y = uv.w;
            particle.uivert2.color = color;

            particle.uivert3.position.x = particle.position.x + sin;
            particle.uivert3.position.y = particle.position.y - cos;
            particle.uivert3.uv0.x = uv.y;
            particle.uivert3.uv0.y = uv.z;
            particle.uivert3.color = color;
        }

        protected UIParticle CreateParticle(float spawnerLifetime)
        {
            // Starts from a default struct, so nothing carries over from a slot's previous
            // occupant.
            UIParticle particle = new UIParticle();

            // Particle position
            particle.position = new Vector2(Random.Range(spawnRegion.x, spawnRegion.y), Random.Range(spawnRegion.z, spawnRegion.w));

            // Initial Module
            particle.color = initial.StartColor.GetValue(spawnerLifetime);
            // Color, rotation, size and lifetime come from the initial module at the spawner time
            // passed in.
            particle.rotation = initial.StartRotation.GetValue(spawnerLifetime);
            particle.size = initial.StartSize.GetValue(spawnerLifetime);
            particle.scale = 1f;
            particle.totalLife = initial.StartLifetime.GetValue(spawnerLifetime);
            particle.currentLife = 0f;

            // Vertex buffer setup
            float cos = particle.size / 2f;
            // Using half the size on both axes makes the corners an upright square of side size
            // around the position: size 40 at (10,0) spans x −10 to 30 and y −20 to 20.
            float sin = particle.size / 2f;

            particle.uivert0.position.x = particle.position.x - cos;
            particle.uivert0.position.y = particle.position.y - sin;
            // The UVs cover the whole texture, from (0,0) at the bottom-left corner to (1,1) at
            // the top-right.
            particle.uivert0.uv0.x = 0f;
            particle.uivert0.uv0.y = 0f;
            particle.uivert0.color = particle.color;

            particle.uivert1.position.x = particle.position.x - sin;
            particle.uivert1.position.y = particle.position.y + cos;
            particle.uivert1.uv0.x = 0f;
            particle.uivert1.uv0.y = 1f;
            particle.uivert1.color = particle.color;

            particle.uivert2.position.x = particle.position.x + cos;
            particle.uivert2.position.y = particle.position.y + sin;
            particle.uivert2.uv0.x = 1f;
            particle.uivert2.uv0.y = 1f;
            particle.uivert2.color = particle.color;

            particle.uivert3.position.x = particle.position.x + sin;
            particle.uivert3.position.y = particle.position.y - cos;
            particle.uivert3.uv0.x = 1f;
            particle.uivert3.uv0.y = 0f;
            particle.uivert3.color = particle.color;

            return particle;
        }
        #endregion
    }
}
