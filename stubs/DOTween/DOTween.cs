// Stands in for DOTween's core (DG.Tweening): Tween/Tweener, their settings and the update loop.
using System;
using System.Collections.Generic;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    public enum Ease { Linear, InSine, OutSine, OutQuad, OutBounce, OutElastic }

    public enum LoopType { Restart }

    public enum UpdateType { Normal, Late, Fixed, Manual }

    /// <summary>A running tween: waits its delay, reads its start value, then eases towards its end.</summary>
    public abstract class Tween
    {
        internal object target;
        internal float duration, delay, elapsed;
        internal int loops = 1, loop;
        internal Ease ease = Ease.OutQuad;
        internal bool unscaled, started, killed;
        internal TweenCallback onUpdate, onComplete;
        internal Action begin;
        internal Action<float> apply;

        internal void Update(float dt)
        {
            if (target is UnityEngine.Object o && o == null)
            {
                killed = true;
                return;
            }
            if (!started)
            {
                delay -= dt;
                if (delay > 0)
                {
                    return;
                }
                dt = -delay;
                started = true;
                begin();
            }
            elapsed += dt;
            while (duration > 0 && elapsed >= duration && (loops < 0 || loop < loops - 1))
            {
                elapsed -= duration;
                loop++;
            }
            float f = duration > 0 ? Math.Min(elapsed / duration, 1) : 1;
            apply(Eval(ease, f));
            onUpdate?.Invoke();
            if (f >= 1 && !killed)
            {
                killed = true;
                onComplete?.Invoke();
            }
        }

        /// <summary>Jumps to the end value and runs OnComplete.</summary>
        internal void Complete()
        {
            if (killed)
            {
                return;
            }
            if (!started)
            {
                started = true;
                begin();
            }
            apply(1);
            killed = true;
            onComplete?.Invoke();
        }

        internal static float Eval(Ease e, float t)
        {
            switch (e)
            {
                case Ease.Linear:
                    return t;
                case Ease.InSine:
                    return 1 - MathF.Cos(t * MathF.PI / 2);
                case Ease.OutSine:
                    return MathF.Sin(t * MathF.PI / 2);
                case Ease.OutBounce:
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
                case Ease.OutElastic:
                    if (t <= 0 || t >= 1)
                    {
                        return t <= 0 ? 0 : 1;
                    }
                    return MathF.Pow(2, -10 * t) * MathF.Sin((t - 0.075f) * 2 * MathF.PI / 0.3f) + 1;
                default:
                    return 1 - (1 - t) * (1 - t);
            }
        }
    }

    /// <summary>A tween of one value from a start to an end.</summary>
    public class Tweener : Tween
    {
        internal Action<object> setStart;

        /// <summary>Replaces the start value (and the duration if positive) and rewinds to it.</summary>
        public Tweener ChangeStartValue(object newStartValue, float newDuration = -1)
        {
            setStart(newStartValue);
            if (newDuration > 0)
            {
                duration = newDuration;
            }
            elapsed = 0;
            loop = 0;
            apply(0);
            return this;
        }
    }

    public static class TweenSettingsExtensions
    {
        public static T SetEase<T>(this T t, Ease ease) where T : Tween
        {
            t.ease = ease;
            return t;
        }

        public static T SetDelay<T>(this T t, float delay) where T : Tween
        {
            t.delay = delay;
            return t;
        }

        /// <summary>loops: the number of plays (-1 forever); each play restarts from the start value.</summary>
        public static T SetLoops<T>(this T t, int loops, LoopType loopType = LoopType.Restart) where T : Tween
        {
            t.loops = loops == 0 ? 1 : loops;
            return t;
        }

        public static T OnUpdate<T>(this T t, TweenCallback action) where T : Tween
        {
            t.onUpdate = action;
            return t;
        }

        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween
        {
            t.onComplete = action;
            return t;
        }

        /// <summary>isIndependentUpdate: run on unscaled time, ignoring Time.timeScale.</summary>
        public static T SetUpdate<T>(this T t, bool isIndependentUpdate) where T : Tween
        {
            t.unscaled = isIndependentUpdate;
            return t;
        }

        public static T SetUpdate<T>(this T t, UpdateType updateType, bool isIndependentUpdate = false) where T : Tween
        {
            // updateType is ignored in this stub, so every tween advances in the same Tick, unlike
            // DOTween, which runs Late, Fixed and Manual tweens in those update loops.
            t.unscaled = isIndependentUpdate;
            return t;
        }
    }

    public static class DOTween
    {
        static readonly List<Tween> tweens = new List<Tween>();

        /// <summary>Advances every tween once a frame; the engine's player loop calls it.</summary>
        public static void Tick(float scaledDt, float unscaledDt)
        {
            // Tweens started by callbacks during this pass begin next frame.
            foreach (Tween t in tweens.ToArray())
            {
                if (t.killed)
                {
                    continue;
                }
                try
                {
                    t.Update(t.unscaled ? unscaledDt : scaledDt);
                }
                catch (Exception e)
                {
                    t.killed = true;
                    UnityEngine.Debug.LogException(e);
                }
            }
            tweens.RemoveAll(t => t.killed);
        }

        public static bool IsTweening(object target, bool alsoCheckIfIsPlaying = false)
        {
            // alsoCheckIfIsPlaying is ignored in this stub, so a paused tween still counts, unlike
            // DOTween, where true counts only tweens that are playing.
            return tweens.Exists(t => !t.killed && t.target == target);
        }

        public static int KillAll(bool complete = false)
        {
            return Kill(null, complete);
        }

        /// <summary>Kills the tweens of target (all of them when null), completing them first if asked.</summary>
        internal static int Kill(object target, bool complete)
        {
            List<Tween> hit = tweens.FindAll(t => !t.killed && (target == null || t.target == target));
            foreach (Tween t in hit)
            {
                if (complete)
                {
                    t.Complete();
                }
                t.killed = true;
            }
            if (target == null && !complete)
            {
                tweens.Clear();
            }
            return hit.Count;
        }

        /// <summary>A tween from get()'s value when it starts to end; lerp maps (start, end, eased t) to a value.</summary>
        internal static Tweener To<T>(object target, Func<T> get, Action<T> set, T end, float duration, Func<T, T, float, T> lerp)
        {
            T start = default(T);
            bool given = false;
            Tweener tw = new Tweener { target = target, duration = duration };
            tw.begin = () =>
            {
                if (!given)
                {
                    start = get();
                }
            };
            tw.apply = f => set(lerp(start, end, f));
            tw.setStart = v =>
            {
                start = v is T x ? x : (T)Convert.ChangeType(v, typeof(T));
                given = true;
            };
            tweens.Add(tw);
            return tw;
        }
    }
}
