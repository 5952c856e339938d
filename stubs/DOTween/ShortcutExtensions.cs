// Stand-in for DOTween's shortcut extensions (DG.Tweening; the plugin is absent here): the DO...
// methods the game calls on Transform, RectTransform, UI graphics, CanvasGroup, LineRenderer and
// Material. Each tween's target is the object it was called on (what DOKill and DOTween.Kill match).
using System;
using DG.Tweening.Plugins;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public static class ShortcutExtensions
    {
        static Tweener Make<T>(object target, DOGetter<T> getter, DOSetter<T> setter, T endValue, float duration, Func<T, T, float, T> lerp)
        {
            return TweenManager.Add(new ValueTweener<T>(target, getter, setter, endValue, duration, lerp));
        }

        static Tweener Float(object target, DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration, bool snapping = false)
        {
            return Make(target, getter, setter, endValue, duration, snapping
                ? (Func<float, float, float, float>)((a, b, t) => Mathf.Round(Mathf.LerpUnclamped(a, b, t)))
                : Mathf.LerpUnclamped);
        }

        // ---- Component / Material ----
        public static int DOKill(this Component target, bool complete = false) { return TweenManager.KillTarget(target, complete); }
        public static int DOKill(this Material target, bool complete = false) { return TweenManager.KillTarget(target, complete); }

        // ---- Transform ----
        public static Tweener DOMove(this Transform target, Vector3 endValue, float duration)
        {
            return Make(target, () => target.position, v => target.position = v, endValue, duration, Vector3.LerpUnclamped);
        }

        public static Tweener DOLocalMove(this Transform target, Vector3 endValue, float duration)
        {
            return Make(target, () => target.localPosition, v => target.localPosition = v, endValue, duration, Vector3.LerpUnclamped);
        }

        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
        {
            return Make(target, () => target.localScale, v => target.localScale = v, endValue, duration, Vector3.LerpUnclamped);
        }

        public static Tweener DOScale(this Transform target, float endValue, float duration)
        {
            return DOScale(target, new Vector3(endValue, endValue, endValue), duration);
        }

        public static Tweener DOScaleY(this Transform target, float endValue, float duration)
        {
            return Float(target, () => target.localScale.y, v => { Vector3 s = target.localScale; s.y = v; target.localScale = s; }, endValue, duration);
        }

        // Fast: the shortest way to the end angles; FastBeyond360: the angles as given (full turns
        // included); LocalAxisAdd: endValue is added to the rotation about the target's own axes.
        public static Tweener DORotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
        {
            if (mode == RotateMode.LocalAxisAdd)
                return Make(target, () => target.rotation, q => target.rotation = q, Quaternion.identity, duration,
                    (start, end, t) => start * Quaternion.Euler(endValue * t));
            if (mode == RotateMode.FastBeyond360)
                return Make(target, () => target.eulerAngles, v => target.eulerAngles = v, endValue, duration, Vector3.LerpUnclamped);
            return Make(target, () => target.eulerAngles, v => target.eulerAngles = v, endValue, duration,
                (start, end, t) => start + new Vector3(DeltaAngle(start.x, end.x), DeltaAngle(start.y, end.y), DeltaAngle(start.z, end.z)) * t);
        }

        static float DeltaAngle(float from, float to)
        {
            float d = Mathf.Repeat(to - from, 360f);
            return d > 180f ? d - 360f : d;
        }

        // The path starts at the target's position when the tween starts and runs through the waypoints.
        public static Tweener DOPath(this Transform target, Vector3[] path, float duration, PathType pathType = PathType.Linear,
            PathMode pathMode = PathMode.Full3D, int resolution = 10, Color? gizmoColor = null)
        {
            // pathMode, resolution and gizmoColor are ignored in this stub, as they are in
            // DOLocalPath; DOTween uses them for look-at orientation, for sampling curved paths
            // and for the editor gizmo colour.
            Vector3[] waypoints = (Vector3[])path.Clone();
            return Make(target, () => target.position, v => target.position = v, Vector3.zero, duration,
                (start, end, t) => PathPlugin.Evaluate(start, waypoints, pathType, t));
        }

        public static Tweener DOLocalPath(this Transform target, Vector3[] path, float duration, PathType pathType = PathType.Linear,
            PathMode pathMode = PathMode.Full3D, int resolution = 10, Color? gizmoColor = null)
        {
            Vector3[] waypoints = (Vector3[])path.Clone();
            return Make(target, () => target.localPosition, v => target.localPosition = v, Vector3.zero, duration,
                (start, end, t) => PathPlugin.Evaluate(start, waypoints, pathType, t));
        }

        // Swings the local rotation by punch and back, vibrato times, ending where it started.
        public static Tweener DOPunchRotation(this Transform target, Vector3 punch, float duration, int vibrato = 10, float elasticity = 1f)
        {
            // elasticity is ignored here; in DOTween it sets how far the rotation swings past its
            // start on the way back.
            return Make(target, () => target.localEulerAngles, v => target.localEulerAngles = v, Vector3.zero, duration,
                (start, end, t) => t >= 1f ? start : start + punch * (Mathf.Sin(t * Mathf.PI * (vibrato + 1)) * (1f - t)));
        }

        // ---- RectTransform ----
        public static Tweener DOAnchorPosX(this RectTransform target, float endValue, float duration, bool snapping = false)
        {
            return Float(target, () => target.anchoredPosition.x,
                v => { Vector2 p = target.anchoredPosition; p.x = v; target.anchoredPosition = p; }, endValue, duration, snapping);
        }

        public static Tweener DOAnchorPosY(this RectTransform target, float endValue, float duration, bool snapping = false)
        {
            return Float(target, () => target.anchoredPosition.y,
                v => { Vector2 p = target.anchoredPosition; p.y = v; target.anchoredPosition = p; }, endValue, duration, snapping);
        }

        public static Tweener DOAnchorPos3D(this RectTransform target, Vector3 endValue, float duration, bool snapping = false)
        {
            return Make(target, () => target.anchoredPosition3D, v => target.anchoredPosition3D = v, endValue, duration,
                (a, b, t) =>
                {
                    Vector3 v = Vector3.LerpUnclamped(a, b, t);
                    return snapping ? new Vector3(Mathf.Round(v.x), Mathf.Round(v.y), Mathf.Round(v.z)) : v;
                });
        }

        // Shakes the anchored position around where it was (fading out), ending where it started.
        public static Tweener DOShakeAnchorPos(this RectTransform target, float duration, float strength = 100f, int vibrato = 10,
            float randomness = 90f, bool snapping = false, bool fadeOut = true)
        {
            // randomness is ignored: the shake follows a fixed sine and cosine pattern, while
            // DOTween picks random directions within randomness degrees.
            float turns = Math.Max(1f, vibrato * duration);
            return Make(target, () => target.anchoredPosition, v => target.anchoredPosition = v, Vector2.zero, duration,
                (start, end, t) =>
                {
                    if (t >= 1f) return start;
                    float phase = t * turns * 2f * Mathf.PI;
                    float size = strength * (fadeOut ? 1f - t : 1f);
                    Vector2 v = start + new Vector2(Mathf.Sin(phase), Mathf.Cos(phase * 1.3f)) * size;
                    return snapping ? new Vector2(Mathf.Round(v.x), Mathf.Round(v.y)) : v;
                });
        }

        // ---- UI graphics, CanvasGroup, LineRenderer, Material ----
        public static Tweener DOColor(this Graphic target, Color endValue, float duration)
        {
            return Make(target, () => target.color, c => target.color = c, endValue, duration, Color.LerpUnclamped);
        }

        // Only the alpha moves; the colour's other channels stay what they are.
        public static Tweener DOFade(this Graphic target, float endValue, float duration)
        {
            return Float(target, () => target.color.a, a => { Color c = target.color; c.a = a; target.color = c; }, endValue, duration);
        }

        public static Tweener DOFade(this CanvasGroup target, float endValue, float duration)
        {
            return Float(target, () => target.alpha, a => target.alpha = a, endValue, duration);
        }

        public static Tweener DOColor(this LineRenderer target, Color2 startValue, Color2 endValue, float duration)
        {
            return Make(target, () => startValue, c => { target.startColor = c.ca; target.endColor = c.cb; }, endValue, duration, Color2.Lerp);
        }

        public static Tweener DOFloat(this Material target, float endValue, string property, float duration)
        {
            return Float(target, () => target.GetFloat(property), v => target.SetFloat(property, v), endValue, duration);
        }
    }
}
