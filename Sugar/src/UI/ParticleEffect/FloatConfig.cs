/*
 * A serializable number setting resolved on each call from a constant, a curve at the given
 * progress, or a random value between two constants or two curves sampled at that progress.
 */
using UnityEngine;
using System;

namespace Sugar.UI.ParticleEffect
{
    [Serializable]
    public struct FloatConfig
    {
        public ConfigType type;

        public float minConstant;

        public float maxConstant;

        public AnimationCurve minCurve;

        public AnimationCurve maxCurve;

        public float GetValue(float percentComplete)
        {
            float output = 0f;
            switch (type)
            {
                // Constant mode reads only maxConstant and Curve mode only maxCurve; an unhandled
                // type yields 0.
                case ConfigType.Constant:
                    output = maxConstant;
                    break;
                case ConfigType.Curve:
                    output = maxCurve.Evaluate(percentComplete);
                    break;
                case ConfigType.RandBetweenConst:
                    output = UnityEngine.Random.Range(minConstant, maxConstant);
                    break;
                case ConfigType.RandbetweenCurve:
                    output = UnityEngine.Random.Range(minCurve.Evaluate(percentComplete), maxCurve.Evaluate(percentComplete));
                    break;
            }
            return output;
        }
    }
}
