// Stand-in for DOTween (DG.Tweening; the plugin is absent here): time-based tweens on the player loop.
// Each tween reads its start value when it starts, moves its target towards the
// end value by its ease each frame, repeats for its loops, then calls OnComplete once and is dropped.
// A tween whose target is a destroyed Object is killed silently, as DOTween's safe mode does.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public delegate void TweenCallback();
    public delegate T DOGetter<out T>();
    public delegate void DOSetter<in T>(T pNewValue);

    public enum Ease { Linear, InSine, OutSine, InOutSine, OutQuad, OutExpo, InBack, OutBack, InOutBack }
    public enum PathType { Linear, CatmullRom }
    public enum PathMode { Ignore, Full3D }
    public enum RotateMode { Fast, FastBeyond360, LocalAxisAdd }

    [Serializable]
    public struct Color2
    {
        public Color ca;
        public Color cb;
        public Color2(Color ca, Color cb) { this.ca = ca; this.cb = cb; }
        internal static Color2 Lerp(Color2 a, Color2 b, float t) { return new Color2(Color.LerpUnclamped(a.ca, b.ca, t), Color.LerpUnclamped(a.cb, b.cb, t)); }
    }

    public abstract class Tween
    {
        internal object target;
        internal float duration;
        internal float elapsed;
        /// <summary>
        /// Loops here only restart: the position wraps by time modulo duration, so each loop jumps
        /// back to the start value, with none of DOTween's Yoyo or Incremental loop types.
        /// </summary>
        internal int loops = 1;
        internal Ease ease = Ease.OutQuad;
        internal AnimationCurve easeCurve;
        internal TweenCallback onComplete;
        internal bool active = true;
        internal bool started;

        internal abstract void Startup();
        internal abstract void Apply(float easedPosition);

        // An ease curve has no keys (no prefab gives one), so it eases linearly.
        internal float Evaluate(float position)
        {
            // Any curve, keyed or not, gives a linear ease in this stub, while DOTween samples the
            // curve over the tween's duration.
            return Easing.Evaluate(easeCurve != null ? Ease.Linear : ease, position);
        }
    }

    public abstract class Tweener : Tween
    {
        internal abstract void MakeFrom();
    }

    // A tween of one value of type T: read by the getter at start, written by the setter each frame.
    internal sealed class ValueTweener<T> : Tweener
    {
        readonly DOGetter<T> m_Getter;
        readonly DOSetter<T> m_Setter;
        readonly Func<T, T, float, T> m_Lerp;
        T m_Start;
        T m_End;
        bool m_HasStart;

        internal ValueTweener(object target, DOGetter<T> getter, DOSetter<T> setter, T endValue, float duration, Func<T, T, float, T> lerp)
        {
            this.target = target;
            this.duration = duration;
            m_Getter = getter;
            m_Setter = setter;
            m_End = endValue;
            m_Lerp = lerp;
        }

        internal override void Startup()
        {
            if (m_HasStart) return;
            m_Start = m_Getter();
            m_HasStart = true;
        }

        internal override void Apply(float easedPosition) { m_Setter(m_Lerp(m_Start, m_End, easedPosition)); }

        internal override void MakeFrom()
        {
            T current = m_Getter();
            m_Start = m_End;
            m_End = current;
            m_HasStart = true;
            m_Setter(m_Start);
        }
    }

    internal static class Easing
    {
        const float Overshoot = 1.70158f;

        internal static float Evaluate(Ease ease, float t)
        {
            switch (ease)
            {
                case Ease.Linear: return t;
                case Ease.InSine: return 1f - Mathf.Cos(t * Mathf.PI / 2f);
                case Ease.OutSine: return Mathf.Sin(t * Mathf.PI / 2f);
                case Ease.InOutSine: return -0.5f * (Mathf.Cos(Mathf.PI * t) - 1f);
                case Ease.OutExpo: return t >= 1f ? 1f : 1f - Mathf.Pow(2f, -10f * t);
                case Ease.InBack: return t * t * ((Overshoot + 1f) * t - Overshoot);
                case Ease.OutBack: t -= 1f; return t * t * ((Overshoot + 1f) * t + Overshoot) + 1f;
                case Ease.InOutBack:
                {
                    float s = Overshoot * 1.525f;
                    t *= 2f;
                    if (t < 1f) return 0.5f * (t * t * ((s + 1f) * t - s));
                    t -= 2f;
                    return 0.5f * (t * t * ((s + 1f) * t + s) + 2f);
                }
                default: return t * (2f - t); // OutQuad, DOTween's default ease
            }
        }
    }

    // The live tweens, stepped once per frame by the player loop.
    internal static class TweenManager
    {
        const float Epsilon = 1e-5f;
        static readonly List<Tween> s_Tweens = new List<Tween>();

        static TweenManager() { PlayerLoop.s_TweenUpdate += Step; }

        internal static T Add<T>(T tween) where T : Tween
        {
            s_Tweens.Add(tween);
            return tween;
        }

        internal static void ClearAll() { s_Tweens.Clear(); }

        // Tweens made during this step (from callbacks) start on the next frame.
        static void Step(float dt)
        {
            int count = s_Tweens.Count;
            for (int i = 0; i < count; i++)
            {
                Tween t = s_Tweens[i];
                if (t.active) Update(t, dt);
            }
            s_Tweens.RemoveAll(t => !t.active);
        }

        static bool TargetGone(Tween t) { return t.target is UnityEngine.Object o && o.m_Destroyed; }

        static void Update(Tween t, float dt)
        {
            if (TargetGone(t)) { t.active = false; return; }
            t.elapsed += dt;
            if (!t.started && !Start(t)) return;
            float time = t.elapsed;
            bool done = t.loops >= 0 && time + Epsilon >= t.duration * Math.Max(t.loops, 1);
            float position = done || t.duration <= 0f ? 1f : (time % t.duration) / t.duration;
            if (!ApplyAt(t, position)) return;
            if (done) Finish(t);
        }

        static bool Start(Tween t)
        {
            t.started = true;
            try { t.Startup(); return true; }
            catch (Exception e) { t.active = false; PlayerLoop.Log(e); return false; }
        }

        static bool ApplyAt(Tween t, float position)
        {
            try { t.Apply(t.Evaluate(position)); return true; }
            catch (Exception e) { t.active = false; PlayerLoop.Log(e); return false; }
        }

        static void Finish(Tween t)
        {
            t.active = false;
            Call(t.onComplete);
        }

        internal static void Call(TweenCallback callback)
        {
            if (callback == null) return;
            try { callback(); }
            catch (Exception e) { PlayerLoop.Log(e); }
        }

        // Kill(complete: true) and Complete(): jump to the end value, then OnComplete.
        internal static void Complete(Tween t)
        {
            if (!t.active) return;
            if (TargetGone(t)) { t.active = false; return; }
            if (!t.started && !Start(t)) return;
            if (ApplyAt(t, 1f)) Finish(t);
        }

        internal static void Kill(Tween t, bool complete)
        {
            if (complete) Complete(t);
            t.active = false;
        }

        /// <summary>
        /// Matches targets by reference only; DOTween's Kill(targetOrId) also matches tweens whose
        /// id is the object, and tweens here carry no id.
        /// </summary>
        internal static int KillTarget(object target, bool complete)
        {
            if (target == null) return 0;
            int killed = 0;
            foreach (Tween t in s_Tweens.ToArray())
            {
                if (!t.active || !ReferenceEquals(t.target, target)) continue;
                Kill(t, complete);
                killed++;
            }
            return killed;
        }
    }

    public static class DOTween
    {
        public static Tweener To(DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration)
        {
            return TweenManager.Add(new ValueTweener<float>(null, getter, setter, endValue, duration, Mathf.LerpUnclamped));
        }
        public static Tweener To(DOGetter<int> getter, DOSetter<int> setter, int endValue, float duration)
        {
            return TweenManager.Add(new ValueTweener<int>(null, getter, setter, endValue, duration, (a, b, t) => (int)Math.Round(a + (b - a) * (double)t)));
        }
        public static Tweener To(DOGetter<Vector2> getter, DOSetter<Vector2> setter, Vector2 endValue, float duration)
        {
            return TweenManager.Add(new ValueTweener<Vector2>(null, getter, setter, endValue, duration, Vector2.LerpUnclamped));
        }
        public static Tweener To(DOGetter<Vector3> getter, DOSetter<Vector3> setter, Vector3 endValue, float duration)
        {
            return TweenManager.Add(new ValueTweener<Vector3>(null, getter, setter, endValue, duration, Vector3.LerpUnclamped));
        }
        public static Tweener To(DOGetter<Color> getter, DOSetter<Color> setter, Color endValue, float duration)
        {
            return TweenManager.Add(new ValueTweener<Color>(null, getter, setter, endValue, duration, Color.LerpUnclamped));
        }

        // Kills every tween whose target is this object; with complete, each first jumps to its end.
        public static int Kill(object targetOrId, bool complete = false) { return TweenManager.KillTarget(targetOrId, complete); }
    }
}
