/*
 * Serializable velocity limit settings, either combined or split into x and y limits, plus a
 * dampen factor.
 */
namespace Sugar.UI.ParticleEffect
{
    using UnityEngine;

    [System.Serializable]
    public struct LimitVelocityOverLifetimeModule
    {
        public bool enabled;
        public bool separateAxis;
        public FloatConfig x;
        public FloatConfig y;
        public float dampen;
    }
}
