// Stand-in for DOTween (DG.Tweening): linear tweens advanced on the engine's frames.
using System;
using System.Collections.Generic;
using DG.Tweening.Core;
using DG.Tweening.Plugins.Options;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    public class Tween
    {
        internal UnityEngine.Object target;
        internal float duration, elapsed;
        internal bool paused, begun, finished;
        internal Action begin;
        internal Action<float> apply;
        internal TweenCallback onComplete;
    }

    public class Tweener : Tween { }

    public static class DOTween
    {
        static readonly List<Tween> tweens = new List<Tween>();

        internal static TweenerCore<T1, T2, TO> Add<T1, T2, TO>(UnityEngine.Object target, float duration, Action begin, Action<float> apply) where TO : struct
        {
            var t = new TweenerCore<T1, T2, TO> { target = target, duration = duration, begin = begin, apply = apply };
            tweens.Add(t);
            return t;
        }

        // The start value is read on the tween's first frame, as DOTween does; the end value is set exactly, then OnComplete.
        internal static void Advance(float dt)
        {
            foreach (var t in tweens.ToArray())
            {
                if (t.finished) continue;
                if (t.paused || t.target == null) { t.finished = true; tweens.Remove(t); continue; }
                try
                {
                    if (!t.begun) { t.begun = true; t.begin(); }
                    t.elapsed += dt;
                    bool end = t.elapsed >= t.duration - 1e-5f;
                    // Progress is linear, whereas DOTween's default ease is OutQuad: at half the
                    // duration this applies 0.5 of the change where OutQuad applies 0.75.
                    t.apply(end ? 1f : t.elapsed / t.duration);
                    if (!end) continue;
                    t.finished = true;
                    tweens.Remove(t);
                    t.onComplete?.Invoke();
                }
                catch (Exception e) { Debug.LogException(e); }
            }
        }

        internal static void Clear() => tweens.Clear();
    }

    public static class ShortcutExtensions
    {
        public static TweenerCore<Vector3, Vector3, VectorOptions> DOScale(this Transform target, Vector3 endValue, float duration)
        {
            var from = Vector3.one;
            return DOTween.Add<Vector3, Vector3, VectorOptions>(target, duration, () => from = target.localScale,
                p => target.localScale = from + (endValue - from) * p);
        }

        static TweenerCore<Vector3, Vector3, VectorOptions> Move(Transform target, int axis, float endValue, float duration, bool snapping)
        {
            float from = 0;
            return DOTween.Add<Vector3, Vector3, VectorOptions>(target, duration,
                () => from = axis == 0 ? target.localPosition.x : target.localPosition.y,
                p =>
                {
                    float v = from + (endValue - from) * p;
                    if (snapping) v = Mathf.Round(v);
                    var pos = target.localPosition;
                    if (axis == 0) pos.x = v; else pos.y = v;
                    target.localPosition = pos;
                });
        }
        public static TweenerCore<Vector3, Vector3, VectorOptions> DOLocalMoveX(this Transform target, float endValue, float duration, bool snapping = false) => Move(target, 0, endValue, duration, snapping);
        public static TweenerCore<Vector3, Vector3, VectorOptions> DOLocalMoveY(this Transform target, float endValue, float duration, bool snapping = false) => Move(target, 1, endValue, duration, snapping);
    }

    public static class DOTweenModuleUI
    {
        public static TweenerCore<Color, Color, ColorOptions> DOColor(this Image target, Color endValue, float duration)
        {
            var from = Color.white;
            return DOTween.Add<Color, Color, ColorOptions>(target, duration, () => from = target.color, p => target.color = Color.Lerp(from, endValue, p));
        }
    }

    public static class TweenSettingsExtensions
    {
        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween
        {
            if (t != null) t.onComplete = action;
            return t;
        }
    }

    public static class TweenExtensions
    {
        // Accepts null and does nothing, as DOTween does; a paused tween stops here.
        public static T Pause<T>(this T t) where T : Tween
        {
            if (t != null) t.paused = true;
            return t;
        }
    }
}

namespace DG.Tweening.Core
{
    public class TweenerCore<T1, T2, TPlugOptions> : Tweener where TPlugOptions : struct { }
}

namespace DG.Tweening.Plugins.Options
{
    public struct VectorOptions { }
    public struct ColorOptions { }
}
