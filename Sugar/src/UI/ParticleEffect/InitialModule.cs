/*
 * Serializable starting values for new particles: lifetime, speed, size and rotation as
 * FloatConfig, and colour as ColorConfig.
 */
namespace Sugar.UI.ParticleEffect
{
    using UnityEngine;

    [System.Serializable]
    public struct InitialModule
    {
        public FloatConfig StartLifetime;
        public FloatConfig StartSpeed;
        public FloatConfig StartSize;
        public FloatConfig StartRotation;
        public ColorConfig StartColor;
    }
}
