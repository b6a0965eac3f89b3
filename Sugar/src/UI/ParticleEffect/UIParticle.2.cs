namespace Sugar.UI.ParticleEffect
{
    using UnityEngine;

    /// <summary>
    /// Runtime state of one UI particle.
    /// </summary>
    public struct UIParticle
    {
        /// <summary>
        /// Position and velocity are 2D because the particle lives on the UI plane.
        /// </summary>
        public Vector2 position;
        public Vector2 velocity;
        public Color color;
        /// <summary>
        /// Frame timing for sprite-sheet animation.
        /// </summary>
        public float currentFrameDuration;
        public int currentFrame;
        public float rotation;
        public float size;
        public float scale;
        /// <summary>
        /// currentLife runs against totalLife.
        /// </summary>
        public float currentLife;
        public float totalLife;
        /// <summary>
        /// dead marks a particle that has expired.
        /// </summary>
        public bool dead;
        /// <summary>
        /// Four vertices make up the particle's quad.
        /// </summary>
        public UIVertex uivert0;
        public UIVertex uivert1;
        public UIVertex uivert2;
        public UIVertex uivert3;
        /// <summary>
        /// One UV rectangle per animation frame.
        /// </summary>
        public Vector4[] frameUVs;
    }
}
