/*
 * Serializable velocity over lifetime, given separately for x and y as FloatConfig values.
 */
namespace Sugar.UI.ParticleEffect
{
    using UnityEngine;

    [System.Serializable]
    public struct VelocityOverLifetimeModule
    {
        public FloatConfig x;
        public FloatConfig y;
    }
}
