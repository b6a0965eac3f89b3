using System;
using UnityEngine;
using UnityEngine.UI;

using Random = UnityEngine.Random;
using Debug = UnityEngine.Debug;

namespace Sugar.UI.ParticleEffect
{
    [Serializable]
    public struct UIParticle
    {
        // Has this particle been killed
        public bool dead;

        // All currents stat of the particle
        public Vector2 position;
        public Vector2 velocity;
        public float rotation;      // In degrees for easy mental arithmetic but has to be converted into radians later on
        public float angularVelocity;
        public float size;
        public float scale;
        public Color color;

        // Lifcycle of the particle
        public float currentLife;
        public float totalLife;

        // Vertex buffer data
        public UIVertex uivert0;
        public UIVertex uivert1;
        public UIVertex uivert2;
        public UIVertex uivert3;

        // Texture Animation
        public float frameChangeRate;
        public float currentFrameDuration;
        public int currentFrame;
        public Vector4[] frameUVs;  // One UV rectangle per animation frame
    }
}
