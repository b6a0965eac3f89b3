/*
 * One level-up particle that moves, spins and steps through sprite-sheet frames on each update. It
 * then writes its four UI vertices for the effect to copy into the mesh, and marks itself dead
 * once it has fallen past the kill line.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Sugar.UI.ParticleEffect
{
    public class LevelUpParticle
    {
        public Vector2 position;

        public Vector2 velocity;

        public Color color;

        public float frameChangeRate;

        public float currentFrameDuration;

        public int currentFrame;

        public int frameCount;

        public float rotation;

        public float angularVelocity;

        public float size;

        public float killLine;

        public bool dead;

        public UIVertex uivert0;

        public UIVertex uivert1;

        public UIVertex uivert2;

        public UIVertex uivert3;

        public Vector4[] frameUVs;

        public void Update(float deltaTime)
        {
            // Update particle motion
            position += velocity * deltaTime;
            rotation += angularVelocity * deltaTime;

            // Update animation frame
            currentFrameDuration += deltaTime;
            // At most one frame is advanced per update and leftover time carries over: with
            // frameChangeRate 0.1 and a 0.25 s step, the frame moves by one and 0.15 s is kept.
            if (currentFrameDuration > frameChangeRate)
            {
                currentFrameDuration -= frameChangeRate;
                currentFrame = (currentFrame + 1) % frameCount;
            }

            // Kill if particle falls below the kill line
            if (position.y + 2f * size < killLine)
            {
                // Corners lie at most size from the center, so a center more than 2×size below the
                // kill line puts the whole quad out of view; the vertices are not rewritten.
                dead = true;
                return;
            }

            // Update vertex buffer vertices
            Vector4 uv = frameUVs[currentFrame];
            // The 45° offset puts corners on the diagonals, so at rotation 0 each sits size·0.707
            // out on both axes and the quad is an upright square. Vertex order is bottom-left,
            // top-left, top-right, bottom-right, matching the UV corners.
            float cos = size * Mathf.Cos((Mathf.PI / 180f) * (rotation + 45f));
            float sin = size * Mathf.Sin((Mathf.PI / 180f) * (rotation + 45f));

            uivert0.position.x = position.x - cos;
            uivert0.position.y = position.y - sin;
            uivert0.uv0.x = uv.x;
            uivert0.uv0.y = uv.z;
            uivert0.color = color;

            uivert1.position.x = position.x - sin;
            uivert1.position.y = position.y + cos;
            uivert1.uv0.x = uv.x;
            uivert1.uv0.y = uv.w;
            uivert1.color = color;

            uivert2.position.x = position.x + cos;
            uivert2.position.y = position.y + sin;
            uivert2.uv0.x = uv.y;
            uivert2.uv0.y = uv.w;
            uivert2.color = color;

            uivert3.position.x = position.x + sin;
            uivert3.position.y = position.y - cos;
            uivert3.uv0.x = uv.y;
            uivert3.uv0.y = uv.z;
            uivert3.color = color;
        }
    }
}
