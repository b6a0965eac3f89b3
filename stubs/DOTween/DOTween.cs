// Stand-in for DOTween's DOTween class, enums and delegates: plain, only what the game calls.
// Tweens advance on the engine stand-in's frames (Engine.FrameUpdate, Time.deltaTime).
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public delegate void TweenCallback();
    public delegate T DOGetter<out T>();
    public delegate void DOSetter<in T>(T pNewValue);

    public enum LoopType
    {
        Restart,
        Yoyo,
        Incremental
    }

    public enum UpdateType
    {
        Normal,
        Late,
        Fixed,
        Manual
    }

    public enum Ease
    {
        Unset, Linear,
        InSine, OutSine, InOutSine,
        InQuad, OutQuad, InOutQuad,
        InCubic, OutCubic, InOutCubic,
        InQuart, OutQuart, InOutQuart,
        InQuint, OutQuint, InOutQuint,
        InExpo, OutExpo, InOutExpo,
        InCirc, OutCirc, InOutCirc,
        InElastic, OutElastic, InOutElastic,
        InBack, OutBack, InOutBack,
        InBounce, OutBounce, InOutBounce,
        Flash, InFlash, OutFlash, InOutFlash,
        INTERNAL_Zero, INTERNAL_Custom
    }

    public static class DOTween
    {
        // Top-level tweens in creation order; nested (sequence) and killed ones drop out at the next frame.
        static readonly List<Tween> tweens = new List<Tween>();
        static bool hooked;

        public static Tweener To(DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration)
        {
            return Add(new TweenerCore<float>(getter, setter, default(float), endValue, duration, Lerp));
        }

        public static Tweener To(DOGetter<Vector2> getter, DOSetter<Vector2> setter, Vector2 endValue, float duration)
        {
            return Add(new TweenerCore<Vector2>(getter, setter, default(Vector2), endValue, duration,
                (a, b, t) => new Vector2(Lerp(a.x, b.x, t), Lerp(a.y, b.y, t))));
        }

        public static Tweener To(DOGetter<Vector3> getter, DOSetter<Vector3> setter, Vector3 endValue, float duration)
        {
            return Add(new TweenerCore<Vector3>(getter, setter, default(Vector3), endValue, duration,
                (a, b, t) => new Vector3(Lerp(a.x, b.x, t), Lerp(a.y, b.y, t), Lerp(a.z, b.z, t))));
        }

        public static Tweener To(DOGetter<Color> getter, DOSetter<Color> setter, Color endValue, float duration)
        {
            return Add(new TweenerCore<Color>(getter, setter, default(Color), endValue, duration,
                (a, b, t) => new Color(Lerp(a.r, b.r, t), Lerp(a.g, b.g, t), Lerp(a.b, b.b, t), Lerp(a.a, b.a, t))));
        }

        // A tween with no getter: it runs from startValue to endValue.
        public static Tweener To(DOSetter<float> setter, float startValue, float endValue, float duration)
        {
            return Add(new TweenerCore<float>(null, setter, startValue, endValue, duration, Lerp));
        }

        public static Sequence Sequence()
        {
            return Add(new Sequence());
        }

        public static void Kill(object id)
        {
            foreach (var t in WithId(id))
            {
                t.Kill();
            }
        }

        public static void Pause(object id)
        {
            foreach (var t in WithId(id))
            {
                t.Pause();
            }
        }

        public static void Play(object id)
        {
            foreach (var t in WithId(id))
            {
                t.Play();
            }
        }

        // Unclamped, so Incremental loops can pass t beyond 1.
        static float Lerp(float a, float b, float t)
        {
            return a + (b - a) * t;
        }

        static List<Tween> WithId(object id)
        {
            return tweens.FindAll(t => !t.killed && t.parent == null && Equals(t.id, id));
        }

        static T Add<T>(T tween) where T : Tween
        {
            if (!hooked)
            {
                hooked = true;
                Engine.FrameUpdate += Update;
            }
            tweens.Add(tween);
            return tween;
        }

        static void Update()
        {
            float dt = Time.deltaTime;
            foreach (var t in tweens.ToArray())
            {
                if (t.killed || t.parent != null)
                {
                    continue;
                }
                try
                {
                    t.Update(dt);
                }
                catch (Exception e)
                {
                    // Like DOTween's safe mode: an error in a setter or callback kills that tween only.
                    Debug.LogWarning("DOTween: a tween was killed after an error in its setter or callback: " + e);
                    t.Kill();
                }
            }
            tweens.RemoveAll(t => t.killed || t.parent != null);
        }

        // Eased progress for t in 0..1. Each family has its "in" curve; Out and InOut follow from it.
        internal static float Evaluate(Ease ease, AnimationCurve curve, float t)
        {
            switch (ease)
            {
                case Ease.Unset:
                    return Evaluate(Ease.OutQuad, null, t);
                case Ease.Linear:
                    return t;
                case Ease.INTERNAL_Zero:
                    return 1;
                case Ease.INTERNAL_Custom:
                    return curve.Evaluate(t);
            }
            if (ease > Ease.InOutBounce)
            {
                throw new NotSupportedException("Ease " + ease + " is not in this stand-in");
            }
            int family = (ease - Ease.InSine) / 3;
            switch ((ease - Ease.InSine) % 3)
            {
                case 0:
                    return In(family, t);
                case 1:
                    return 1 - In(family, 1 - t);
                default:
                    return t < 0.5f ? In(family, 2 * t) / 2 : 1 - In(family, 2 - 2 * t) / 2;
            }
        }

        static float In(int family, float t)
        {
            switch (family)
            {
                case 0:
                    return 1 - MathF.Cos(t * MathF.PI / 2);
                case 1:
                case 2:
                case 3:
                case 4:
                    return MathF.Pow(t, family + 1);
                case 5:
                    return t <= 0 ? 0 : MathF.Pow(2, 10 * (t - 1));
                case 6:
                    return 1 - MathF.Sqrt(1 - t * t);
                case 7:
                    return t <= 0 || t >= 1 ? t : -MathF.Pow(2, 10 * (t - 1)) * MathF.Sin((t - 1.075f) * 2 * MathF.PI / 0.3f);
                case 8:
                    return t * t * (2.70158f * t - 1.70158f);
                default:
                    return 1 - OutBounce(1 - t);
            }
        }

        static float OutBounce(float t)
        {
            if (t < 1 / 2.75f)
            {
                return 7.5625f * t * t;
            }
            if (t < 2 / 2.75f)
            {
                t -= 1.5f / 2.75f;
                return 7.5625f * t * t + 0.75f;
            }
            if (t < 2.5f / 2.75f)
            {
                t -= 2.25f / 2.75f;
                return 7.5625f * t * t + 0.9375f;
            }
            t -= 2.625f / 2.75f;
            return 7.5625f * t * t + 0.984375f;
        }
    }
}
