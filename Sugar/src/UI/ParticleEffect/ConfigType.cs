/*
 * Ways a particle value can be set: Constant, Curve, RandBetweenConst or RandbetweenCurve.
 */
namespace Sugar.UI.ParticleEffect
{
    using UnityEngine;

    public enum ConfigType
    {
        Constant,
        Curve,
        RandBetweenConst,
        RandbetweenCurve
    }
}
