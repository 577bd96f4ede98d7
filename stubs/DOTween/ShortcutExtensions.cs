// Stands in for DOTween's shortcut extensions (DG.Tweening): DOMove, DOFade, DOKill and the others the game calls.
using System;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    /// <summary>The snapping arguments are accepted for the callers' sake; they always pass false.</summary>
    public static class ShortcutExtensions
    {
        static float F(float a, float b, float f)
        {
            return a + (b - a) * f;
        }

        static Vector3 V(Vector3 a, Vector3 b, float f)
        {
            return new Vector3(F(a.x, b.x, f), F(a.y, b.y, f), F(a.z, b.z, f));
        }

        /// <summary>Turns the shortest way round, per axis.</summary>
        static float Angle(float a, float b, float f)
        {
            return a + (((b - a) % 360 + 540) % 360 - 180) * f;
        }

        static Tweener Float(object target, Func<float> get, Action<float> set, float end, float duration)
        {
            return DOTween.To(target, get, set, end, duration, F);
        }

        static Tweener Vec(object target, Func<Vector3> get, Action<Vector3> set, Vector3 end, float duration)
        {
            return DOTween.To(target, get, set, end, duration, V);
        }

        public static Tweener DOMove(this Transform t, Vector3 endValue, float duration, bool snapping = false)
        {
            return Vec(t, () => t.position, v => t.position = v, endValue, duration);
        }

        public static Tweener DOMoveY(this Transform t, float endValue, float duration, bool snapping = false)
        {
            return Float(t, () => t.position.y, v =>
            {
                Vector3 p = t.position;
                p.y = v;
                t.position = p;
            }, endValue, duration);
        }

        public static Tweener DOLocalMove(this Transform t, Vector3 endValue, float duration, bool snapping = false)
        {
            return Vec(t, () => t.localPosition, v => t.localPosition = v, endValue, duration);
        }

        public static Tweener DOLocalMoveX(this Transform t, float endValue, float duration, bool snapping = false)
        {
            return Float(t, () => t.localPosition.x, v =>
            {
                Vector3 p = t.localPosition;
                p.x = v;
                t.localPosition = p;
            }, endValue, duration);
        }

        public static Tweener DOLocalMoveY(this Transform t, float endValue, float duration, bool snapping = false)
        {
            return Float(t, () => t.localPosition.y, v =>
            {
                Vector3 p = t.localPosition;
                p.y = v;
                t.localPosition = p;
            }, endValue, duration);
        }

        public static Tweener DOScale(this Transform t, Vector3 endValue, float duration)
        {
            return Vec(t, () => t.localScale, v => t.localScale = v, endValue, duration);
        }

        public static Tweener DOScaleX(this Transform t, float endValue, float duration)
        {
            return Float(t, () => t.localScale.x, v =>
            {
                Vector3 s = t.localScale;
                s.x = v;
                t.localScale = s;
            }, endValue, duration);
        }

        /// <summary>Turns eulerAngles to endValue the shortest way.</summary>
        public static Tweener DORotate(this Transform t, Vector3 endValue, float duration)
        {
            return DOTween.To(t, () => t.eulerAngles, v => t.eulerAngles = v, endValue, duration,
                (a, b, f) => new Vector3(Angle(a.x, b.x, f), Angle(a.y, b.y, f), Angle(a.z, b.z, f)));
        }

        /// <summary>Shakes localPosition about its start, vibrato times, dying out to the start by the end.</summary>
        public static Tweener DOShakePosition(this Transform t, float duration, Vector3 strength, int vibrato = 10, float randomness = 90, bool snapping = false, bool fadeOut = true)
        {
            // randomness is ignored in this stub, so each axis follows a fixed sine wave, unlike
            // DOTween, which shakes in random directions.
            return DOTween.To(t, () => t.localPosition, v => t.localPosition = v, Vector3.zero, duration, (a, b, f) =>
            {
                float w = f * vibrato * 2 * MathF.PI;
                float k = f >= 1 ? 0 : fadeOut ? 1 - f : 1;
                return a + new Vector3(strength.x * MathF.Sin(w), strength.y * MathF.Sin(w + 2), strength.z * MathF.Sin(w + 4)) * k;
            });
        }

        /// <summary>Swings localEulerAngles towards punch and back, vibrato times, ending at the start.</summary>
        public static Tweener DOPunchRotation(this Transform t, Vector3 punch, float duration, int vibrato = 10, float elasticity = 1)
        {
            // elasticity is ignored in this stub, unlike DOTween, where it sets how far the swing
            // goes back past the start.
            return DOTween.To(t, () => t.localEulerAngles, v => t.localEulerAngles = v, Vector3.zero, duration,
                (a, b, f) => a + punch * (MathF.Sin(f * (vibrato + 1) * MathF.PI) * (1 - f)));
        }

        public static Tweener DOAnchorPosX(this RectTransform t, float endValue, float duration, bool snapping = false)
        {
            return Float(t, () => t.anchoredPosition.x, v =>
            {
                Vector2 p = t.anchoredPosition;
                p.x = v;
                t.anchoredPosition = p;
            }, endValue, duration);
        }

        /// <summary>Fades an Image's or Text's colour alpha.</summary>
        public static Tweener DOFade(this Graphic g, float endValue, float duration)
        {
            return Float(g, () => g.color.a, v =>
            {
                Color c = g.color;
                c.a = v;
                g.color = c;
            }, endValue, duration);
        }

        public static Tweener DOFade(this SpriteRenderer r, float endValue, float duration)
        {
            return Float(r, () => r.color.a, v =>
            {
                Color c = r.color;
                c.a = v;
                r.color = c;
            }, endValue, duration);
        }

        public static Tweener DOFade(this CanvasGroup g, float endValue, float duration)
        {
            return Float(g, () => g.alpha, v => g.alpha = v, endValue, duration);
        }

        public static Tweener DOColor(this Image g, Color endValue, float duration)
        {
            return DOTween.To(g, () => g.color, v => g.color = v, endValue, duration,
                (a, b, f) => new Color(F(a.r, b.r, f), F(a.g, b.g, f), F(a.b, b.b, f), F(a.a, b.a, f)));
        }

        /// <summary>Kills target's tweens without OnComplete, or with complete, jumps them to the end and runs it.</summary>
        public static int DOKill(this Component target, bool complete = false)
        {
            return (object)target == null ? 0 : DOTween.Kill(target, complete);
        }
    }
}
