/*
 * A serializable color setting that gives one color for a point in an effect's progress. The type
 * picks a fixed color, a gradient, or random values between two colors or two gradients.
 */
using System;
using UnityEngine;

namespace Sugar.UI.ParticleEffect
{
    [Serializable]
    public struct ColorConfig
    {
        public ConfigType type;

        public Color minConstant;

        public Color maxConstant;

        public Gradient minCurve;

        public Gradient maxCurve;

        public Color GetValue(float percentComplete)
        {
            // Any type not handled below yields white.
            Color output = Color.white;
            switch (type)
            {
                case ConfigType.Constant:
                    output = maxConstant;
                    break;
                case ConfigType.Curve:
                    output = maxCurve.Evaluate(percentComplete);
                    break;
                case ConfigType.RandBetweenConst:
                    output = GetRandomBetweenTwoColors(minConstant, maxConstant);
                    break;
                case ConfigType.RandbetweenCurve:
                    output = GetRandomBetweenTwoColors(minCurve.Evaluate(percentComplete), maxCurve.Evaluate(percentComplete));
                    break;
            }
            return output;
        }

        /// <summary>
        /// Each channel is drawn on its own, so the result lies in a box between the two colors,
        /// not on the line joining them: red (1,0,0,1) and blue (0,0,1,1) can give (0.9,0,0.8,1).
        /// </summary>
        private Color GetRandomBetweenTwoColors(Color colorA, Color colorB)
        {
            float r = UnityEngine.Random.Range(colorA.r, colorB.r);
            float g = UnityEngine.Random.Range(colorA.g, colorB.g);
            float b = UnityEngine.Random.Range(colorA.b, colorB.b);
            float a = UnityEngine.Random.Range(colorA.a, colorB.a);
            return new Color(r, g, b, a);
        }
    }
}
