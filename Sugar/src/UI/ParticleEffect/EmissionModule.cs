/*
 * Serializable emission settings: an on/off switch, a FloatConfig rate and Unity particle bursts.
 */
namespace Sugar.UI.ParticleEffect
{
    using UnityEngine;
    
    [System.Serializable]
    public struct EmissionModule
    {
        public bool enabled;
        public   FloatConfig rate;
        public ParticleSystem.Burst [] bursts;
    }
}
