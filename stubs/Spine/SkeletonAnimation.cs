// Stand-in for spine-unity's SkeletonAnimation (namespace Spine.Unity; the Spine runtime is absent
// here): a component holding an AnimationState and a Skeleton, nothing drawn. Its animations advance
// on the player loop while its object is active in the hierarchy and it is enabled. A prefab can set
// animationDuration (seconds, for every animation), AnimationName and loop (the animation started on Awake).
using System.Collections.Generic;
using UnityEngine;

namespace Spine.Unity
{
    public class SkeletonAnimation : MonoBehaviour
    {
        static readonly HashSet<SkeletonAnimation> s_Live = new HashSet<SkeletonAnimation>(ReferenceEqualityComparer.Instance);

        public float animationDuration = 1f;
        public bool loop = true;
        [SerializeField] string _animationName;
        public readonly AnimationState state;
        public readonly Skeleton skeleton;

        static SkeletonAnimation() { PlayerLoop.s_AnimationUpdate += StepAll; }

        public SkeletonAnimation()
        {
            SkeletonData data = new SkeletonData(() => animationDuration);
            state = new AnimationState(new AnimationStateData(data)) { m_Used = Register };
            skeleton = new Skeleton();
        }

        public AnimationState AnimationState { get { return state; } }
        public Skeleton Skeleton { get { return skeleton; } }

        // Setting it plays that animation on track 0 (looping unless loop is false); "" clears track 0.
        public string AnimationName
        {
            get
            {
                TrackEntry current = state.GetCurrent(0);
                return current == null ? _animationName : current.Animation.Name;
            }
            set
            {
                if (_animationName == value)
                {
                    TrackEntry current = state.GetCurrent(0);
                    if (current != null && current.Loop == loop && current.Animation.Name == value) return;
                }
                _animationName = value;
                if (string.IsNullOrEmpty(value)) state.ClearTrack(0);
                else state.SetAnimation(0, value, loop);
            }
        }

        void Awake()
        {
            Register();
            if (!string.IsNullOrEmpty(_animationName) && state.GetCurrent(0) == null) state.SetAnimation(0, _animationName, loop);
        }

        void Register() { s_Live.Add(this); }

        internal static void ClearAll() { s_Live.Clear(); }

        static void StepAll(float dt)
        {
            var live = new SkeletonAnimation[s_Live.Count];
            s_Live.CopyTo(live);
            foreach (SkeletonAnimation sa in live)
            {
                if (sa.m_Destroyed) { s_Live.Remove(sa); continue; }
                if (sa.isActiveAndEnabled) sa.state.Update(dt);
            }
        }
    }
}
