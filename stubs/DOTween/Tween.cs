// Stand-in for DOTween's Tween, Tweener, Sequence and their setting/shortcut extensions: plain, only what the
// game calls.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    // After the delay, elapsed runs over all loops; each loop maps to 0..duration, played backwards on odd
    // Yoyo loops. A top-level tween plays at once and is killed when it completes.
    public abstract class Tween
    {
        internal object id;
        internal float delay, duration;
        internal int loops = 1;
        internal LoopType loopType;
        internal Ease ease;
        internal AnimationCurve curve;
        internal TweenCallback onComplete, onUpdate;
        internal Sequence parent;
        internal bool killed, started, complete, playing = true;
        float delayElapsed, elapsed;

        internal Tween(Ease ease)
        {
            this.ease = ease;
        }

        public float Duration(bool includeLoops = true)
        {
            return !includeLoops ? duration : loops < 0 ? float.PositiveInfinity : duration * loops;
        }

        public float Elapsed(bool includeLoops = true)
        {
            return includeLoops ? elapsed : elapsed - Loop() * duration;
        }

        public void Kill(bool complete = false)
        {
            if (killed)
            {
                return;
            }
            if (complete && loops >= 0)
            {
                Goto(Duration());
            }
            killed = true;
            playing = false;
        }

        // Back to the start values (if the tween has started), with the delay again; paused.
        public void Rewind()
        {
            if (killed)
            {
                return;
            }
            playing = complete = false;
            delayElapsed = elapsed = 0;
            if (started)
            {
                Apply();
            }
        }

        public IEnumerator WaitForCompletion()
        {
            while (!killed && !complete)
            {
                yield return null;
            }
        }

        internal void Update(float dt)
        {
            if (!playing)
            {
                return;
            }
            if (delayElapsed < delay)
            {
                delayElapsed += dt;
                if (delayElapsed < delay)
                {
                    return;
                }
                dt = delayElapsed - delay;
            }
            Goto(elapsed + dt);
        }

        internal void Goto(float to)
        {
            if (!started)
            {
                started = true;
                Startup();
            }
            float full = Duration();
            bool wasComplete = complete;
            complete = to >= full;
            elapsed = Math.Min(to, full);
            Apply();
            onUpdate?.Invoke();
            if (complete && !wasComplete)
            {
                if (parent == null)
                {
                    killed = true;
                    playing = false;
                }
                onComplete?.Invoke();
            }
        }

        int Loop()
        {
            int loop = duration > 0 ? (int)(elapsed / duration) : 0;
            return loops > 0 && loop >= loops ? loops - 1 : loop;
        }

        void Apply()
        {
            int loop = Loop();
            float pos = complete ? duration : elapsed - loop * duration;
            if (loopType == LoopType.Yoyo && loop % 2 == 1)
            {
                pos = duration - pos;
            }
            float eased = DOTween.Evaluate(ease, curve, duration > 0 ? pos / duration : 1);
            ApplyEased(loopType == LoopType.Incremental ? loop + eased : eased);
        }

        internal abstract void Startup();
        internal abstract void ApplyEased(float eased);
    }

    public abstract class Tweener : Tween
    {
        internal Tweener() : base(Ease.OutQuad)
        {
        }
    }

    // Calls the setter with the value between the start (read from the getter when the tween starts) and the end.
    sealed class TweenerCore<T> : Tweener
    {
        readonly DOGetter<T> getter;
        readonly DOSetter<T> setter;
        readonly T end;
        readonly Func<T, T, float, T> lerp;
        T start;

        internal TweenerCore(DOGetter<T> getter, DOSetter<T> setter, T start, T end, float duration, Func<T, T, float, T> lerp)
        {
            this.getter = getter;
            this.setter = setter;
            this.start = start;
            this.end = end;
            this.duration = duration;
            this.lerp = lerp;
        }

        internal override void Startup()
        {
            if (getter != null)
            {
                start = getter();
            }
        }

        internal override void ApplyEased(float eased)
        {
            setter(lerp(start, end, eased));
        }
    }

    // Tweens placed on one timeline; the sequence drives them, they no longer run on their own.
    public sealed class Sequence : Tween
    {
        readonly List<KeyValuePair<float, Tween>> items = new List<KeyValuePair<float, Tween>>();

        internal Sequence() : base(Ease.Linear)
        {
        }

        public Sequence Insert(float atPosition, Tween t)
        {
            t.parent = this;
            items.Add(new KeyValuePair<float, Tween>(atPosition, t));
            duration = Math.Max(duration, atPosition + t.delay + t.Duration());
            return this;
        }

        internal override void Startup()
        {
        }

        internal override void ApplyEased(float eased)
        {
            float p = eased * duration;
            foreach (var item in items)
            {
                var t = item.Value;
                float local = eased >= 1 ? t.Duration() : p - item.Key - t.delay;
                if (!t.killed && (local >= 0 || t.started))
                {
                    t.Goto(Math.Clamp(local, 0, t.Duration()));
                }
            }
        }
    }

    public static class TweenSettingsExtensions
    {
        public static T SetEase<T>(this T t, Ease ease) where T : Tween
        {
            t.ease = ease;
            return t;
        }

        public static T SetEase<T>(this T t, AnimationCurve curve) where T : Tween
        {
            t.ease = Ease.INTERNAL_Custom;
            t.curve = curve;
            return t;
        }

        // -1 loops forever; 0 counts as 1.
        public static T SetLoops<T>(this T t, int loops, LoopType loopType = LoopType.Restart) where T : Tween
        {
            t.loops = loops < -1 ? -1 : loops == 0 ? 1 : loops;
            t.loopType = loopType;
            return t;
        }

        public static T SetDelay<T>(this T t, float delay) where T : Tween
        {
            t.delay = delay;
            return t;
        }

        public static T SetId<T>(this T t, object id) where T : Tween
        {
            t.id = id;
            return t;
        }

        // Every update type advances on the engine stand-in's frame.
        public static T SetUpdate<T>(this T t, UpdateType updateType) where T : Tween
        {
            return t;
        }

        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween
        {
            t.onComplete = action;
            return t;
        }

        public static T OnUpdate<T>(this T t, TweenCallback action) where T : Tween
        {
            t.onUpdate = action;
            return t;
        }

        public static T Play<T>(this T t) where T : Tween
        {
            t.playing = !t.killed;
            return t;
        }

        public static T Pause<T>(this T t) where T : Tween
        {
            t.playing = false;
            return t;
        }
    }

    public static class ShortcutExtensions
    {
        public static Tweener DOMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
        {
            return DOTween.To(() => target.position,
                x => target.position = snapping ? new Vector3(MathF.Round(x.x), MathF.Round(x.y), MathF.Round(x.z)) : x,
                endValue, duration);
        }

        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
        {
            return DOTween.To(() => target.localScale, x => target.localScale = x, endValue, duration);
        }

        public static Tweener DOAnchorPos(this RectTransform target, Vector2 endValue, float duration)
        {
            return DOTween.To(() => target.anchoredPosition, x => target.anchoredPosition = x, endValue, duration);
        }

        public static Tweener DOFade(this Material target, float endValue, float duration)
        {
            return DOTween.To(() => target.color.a, a =>
            {
                var c = target.color;
                c.a = a;
                target.color = c;
            }, endValue, duration);
        }

        public static Tweener DOFade(this Image target, float endValue, float duration)
        {
            return DOTween.To(() => target.color.a, a =>
            {
                var c = target.color;
                c.a = a;
                target.color = c;
            }, endValue, duration);
        }

        public static Tweener DOColor(this Text target, Color endValue, float duration)
        {
            return DOTween.To(() => target.color, x => target.color = x, endValue, duration);
        }
    }
}
