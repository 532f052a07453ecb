// Stand-in for DOTween: every tween interpolates (linearly) from the getter's value at its first update to the
// end value over its duration in game time, calls OnComplete at the end, and is dropped, with a logged error,
// when its setter throws. Transform shortcuts stop quietly once their transform is destroyed.
using System;
using System.Collections.Generic;
using DG.Tweening.Core;
using UnityEngine;

namespace DG.Tweening.Core
{
    public delegate T DOGetter<out T>();
    public delegate void DOSetter<in T>(T pNewValue);
}

namespace DG.Tweening
{
    public delegate void TweenCallback();

    public class Tween
    {
        internal float duration, elapsed;
        internal Action start;
        internal Action<float> apply;
        internal UnityEngine.Object target;
        internal TweenCallback onComplete;
        internal bool started;
    }

    public class Tweener : Tween { }

    public static class DOTween
    {
        private static readonly List<Tween> running = new List<Tween>();
        private static bool hooked;

        internal static Tweener Make<T>(DOGetter<T> getter, DOSetter<T> setter, T endValue, float duration, Func<T, T, float, T> lerp, UnityEngine.Object target = null)
        {
            T from = default(T);
            Tweener tween = new Tweener { duration = duration, target = target };
            tween.start = () => from = getter();
            // Every tween here moves at a steady rate, while DOTween eases with OutQuad by
            // default, so a real tween slows toward its end.
            tween.apply = t => setter(lerp(from, endValue, t));
            if (!hooked)
            {
                hooked = true;
                Engine.tick += Update;
            }
            running.Add(tween);
            return tween;
        }

        private static void Update()
        {
            foreach (Tween tween in running.ToArray())
            {
                if ((object)tween.target != null && tween.target == null)
                {
                    running.Remove(tween);
                    continue;
                }
                tween.elapsed += Time.deltaTime;
                float t = tween.duration <= 0 ? 1f : Math.Min(1f, tween.elapsed / tween.duration);
                try
                {
                    if (!tween.started)
                    {
                        tween.started = true;
                        tween.start();
                    }
                    tween.apply(t);
                }
                catch (Exception e)
                {
                    Debug.LogError("tween dropped: " + e);
                    running.Remove(tween);
                    continue;
                }
                if (t < 1f) continue;
                running.Remove(tween);
                try { tween.onComplete?.Invoke(); }
                catch (Exception e) { Debug.LogError("tween OnComplete: " + e); }
            }
        }

        internal static int Kill(UnityEngine.Object target)
        {
            return running.RemoveAll(tween => (object)tween.target == target);
        }

        internal static float Lerp(float a, float b, float t) { return a + (b - a) * t; }
        internal static Vector3 Lerp(Vector3 a, Vector3 b, float t) { return new Vector3(Lerp(a.x, b.x, t), Lerp(a.y, b.y, t), Lerp(a.z, b.z, t)); }

        public static Tweener To(DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration)
        {
            return Make(getter, setter, endValue, duration, Lerp);
        }

        public static Tweener To(DOGetter<int> getter, DOSetter<int> setter, int endValue, float duration)
        {
            return Make(getter, setter, endValue, duration, (a, b, t) => (int)Math.Round(Lerp(a, b, t)));
        }

        public static Tweener To(DOGetter<Vector3> getter, DOSetter<Vector3> setter, Vector3 endValue, float duration)
        {
            return Make(getter, setter, endValue, duration, Lerp);
        }

        public static Tweener To(DOGetter<Color> getter, DOSetter<Color> setter, Color endValue, float duration)
        {
            return Make(getter, setter, endValue, duration,
                (a, b, t) => new Color(Lerp(a.r, b.r, t), Lerp(a.g, b.g, t), Lerp(a.b, b.b, t), Lerp(a.a, b.a, t)));
        }
    }

    public static class ShortcutExtensions
    {
        private static Tweener Move(Transform t, Func<Vector3, Vector3> end, float duration, bool snapping)
        {
            return DOTween.Make(() => t.localPosition, v => t.localPosition = v, Vector3.zero, duration,
                (a, b, k) =>
                {
                    Vector3 v = DOTween.Lerp(a, end(a), k);
                    return snapping ? new Vector3((float)Math.Round(v.x), (float)Math.Round(v.y), (float)Math.Round(v.z)) : v;
                }, t);
        }

        /// <summary>Stops the running tweens of this component; returns how many.</summary>
        public static int DOKill(this Component target)
        {
            return DOTween.Kill(target);
        }

        public static Tweener DOScale(this Transform t, Vector3 endValue, float duration)
        {
            return DOTween.Make(() => t.localScale, v => t.localScale = v, endValue, duration, DOTween.Lerp, t);
        }

        public static Tweener DOScale(this Transform t, float endValue, float duration)
        {
            return t.DOScale(new Vector3(endValue, endValue, endValue), duration);
        }

        public static Tweener DOScaleX(this Transform t, float endValue, float duration)
        {
            return DOTween.Make(() => t.localScale.x, v => t.localScale = new Vector3(v, t.localScale.y, t.localScale.z), endValue, duration, DOTween.Lerp, t);
        }

        public static Tweener DOScaleY(this Transform t, float endValue, float duration)
        {
            return DOTween.Make(() => t.localScale.y, v => t.localScale = new Vector3(t.localScale.x, v, t.localScale.z), endValue, duration, DOTween.Lerp, t);
        }

        public static Tweener DOLocalMove(this Transform t, Vector3 endValue, float duration, bool snapping = false)
        {
            return Move(t, a => endValue, duration, snapping);
        }

        public static Tweener DOLocalMoveX(this Transform t, float endValue, float duration, bool snapping = false)
        {
            return Move(t, a => new Vector3(endValue, a.y, a.z), duration, snapping);
        }

        public static Tweener DOLocalMoveY(this Transform t, float endValue, float duration, bool snapping = false)
        {
            return Move(t, a => new Vector3(a.x, endValue, a.z), duration, snapping);
        }

        public static Tweener DOLocalRotate(this Transform t, Vector3 endValue, float duration)
        {
            // Each Euler angle is blended on its own, so going from 350 to 10 degrees passes
            // through 180; DOTween's default Fast mode takes the 20-degree short way.
            return DOTween.Make(() => t.localEulerAngles, v => t.localEulerAngles = v, endValue, duration, DOTween.Lerp, t);
        }

        /// <summary>Shakes around the start position, less and less when fadeOut is set, and ends on the start.</summary>
        public static Tweener DOShakePosition(this Transform t, float duration, Vector3 strength, int vibrato, float randomness, bool snapping, bool fadeOut)
        {
            // The vibrato, randomness and snapping arguments and strength.z are ignored: each
            // update jumps to a fresh random offset in x and y only, while DOTween's shake uses
            // all of them.
            return DOTween.Make(() => t.localPosition, v => t.localPosition = v, Vector3.zero, duration, (a, b, k) =>
            {
                if (k >= 1f) return a;
                float scale = fadeOut ? 1f - k : 1f;
                return a + new Vector3(UnityEngine.Random.Range(-strength.x, strength.x), UnityEngine.Random.Range(-strength.y, strength.y), 0) * scale;
            }, t);
        }
    }

    public static class TweenSettingsExtensions
    {
        public static T OnComplete<T>(this T tween, TweenCallback action) where T : Tween
        {
            tween.onComplete = action;
            return tween;
        }
    }
}
