// Stand-in for DOTween's chaining and control extensions (DG.Tweening; the plugin is absent here).
// Every one accepts a null tween and returns it, so calls chained on a missing tween do nothing.
// OnComplete replaces an earlier callback, as DOTween does.
using UnityEngine;

namespace DG.Tweening
{
    public static class TweenSettingsExtensions
    {
        public static T SetEase<T>(this T t, Ease ease) where T : Tween
        {
            if (t != null) { t.ease = ease; t.easeCurve = null; }
            return t;
        }

        // The curve's time axis is scaled to the tween's duration. A curve with no keys (a blank
        // serialized field no prefab filled) eases linearly.
        public static T SetEase<T>(this T t, AnimationCurve animCurve) where T : Tween
        {
            if (t != null) t.easeCurve = animCurve;
            return t;
        }

        // Restart loops; -1 repeats forever.
        public static T SetLoops<T>(this T t, int loops) where T : Tween
        {
            if (t != null && !t.started) t.loops = loops;
            return t;
        }

        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween
        {
            if (t != null) t.onComplete = action;
            return t;
        }

        // The target jumps at once to the given value and tweens back to the value it had.
        public static T From<T>(this T t) where T : Tweener
        {
            if (t == null || t.started || !t.active) return t;
            try { t.MakeFrom(); }
            catch (System.Exception e) { t.active = false; PlayerLoop.Log(e); }
            return t;
        }
    }
}
