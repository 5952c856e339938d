// Stand-in for the Spine runtime (namespace Spine; spine-csharp is absent here): animation tracks
// without bones or meshes. An entry runs on the player loop's clock; when its animation's duration
// has run, Complete fires (the entry's handlers, then the state's), once per loop for a looping
// entry. A finished one-shot entry stays current until replaced or until its queued entry starts.
// Replacing or clearing a current entry fires the state's End for it. The lower-case members the
// game reads (trackIndex, skeletonData, duration) are public fields here.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Spine
{
    public class Animation
    {
        public float duration;
        readonly string m_Name;
        internal Animation(string name, float duration) { m_Name = name; this.duration = duration; }
        public string Name { get { return m_Name; } }
        public override string ToString() { return m_Name; }
    }

    // There is no skeleton file here: every animation name exists, lasting its SkeletonAnimation's
    // animationDuration.
    public class SkeletonData
    {
        readonly Func<float> m_Duration;
        internal SkeletonData(Func<float> duration) { m_Duration = duration; }
        public Animation FindAnimation(string animationName)
        {
            return animationName == null ? null : new Animation(animationName, m_Duration == null ? 1f : m_Duration());
        }
    }

    public class AnimationStateData
    {
        public SkeletonData skeletonData;
        internal AnimationStateData(SkeletonData skeletonData) { this.skeletonData = skeletonData; }
    }

    public class ExposedList<T>
    {
        readonly List<T> m_Items = new List<T>();
        public int Count { get { return m_Items.Count; } }
        public T this[int index] { get { return m_Items[index]; } set { m_Items[index] = value; } }
        internal void Add(T item) { m_Items.Add(item); }
        internal void Clear() { m_Items.Clear(); }
        internal T[] ToArray() { return m_Items.ToArray(); }
    }

    public class Skeleton
    {
        internal string skinName;
        internal Skeleton() { }
        public void SetSkin(string skinName) { this.skinName = skinName; }
        public void SetSlotsToSetupPose() { }
    }

    public class TrackEntry
    {
        public int trackIndex;
        readonly Animation m_Animation;
        internal float trackTime;
        internal float wait;      // while current: time still to wait before it plays
        internal float startAt;   // while queued: time on the previous entry's clock when it starts
        internal bool completed;
        internal TrackEntry next;

        public event AnimationState.TrackEntryDelegate Complete;

        internal TrackEntry(int trackIndex, Animation animation, bool loop)
        {
            this.trackIndex = trackIndex;
            m_Animation = animation;
            Loop = loop;
        }

        public Animation Animation { get { return m_Animation; } }
        public bool Loop { get; set; }
        public override string ToString() { return m_Animation == null ? "<none>" : m_Animation.Name; }

        internal void OnComplete() { AnimationState.Raise(Complete, this); }
    }

    public class AnimationState
    {
        public delegate void TrackEntryDelegate(TrackEntry trackEntry);

        const float Epsilon = 1e-4f;
        readonly AnimationStateData m_Data;
        readonly ExposedList<TrackEntry> m_Tracks = new ExposedList<TrackEntry>();
        internal Action m_Used;

        public event TrackEntryDelegate Complete;
        public event TrackEntryDelegate End;

        internal AnimationState(AnimationStateData data) { m_Data = data; }

        public AnimationStateData Data { get { return m_Data; } }
        public ExposedList<TrackEntry> Tracks { get { return m_Tracks; } }

        public TrackEntry GetCurrent(int trackIndex)
        {
            return trackIndex >= 0 && trackIndex < m_Tracks.Count ? m_Tracks[trackIndex] : null;
        }

        public TrackEntry SetAnimation(int trackIndex, string animationName, bool loop)
        {
            TrackEntry entry = NewEntry(trackIndex, animationName, loop);
            TrackEntry old = GetCurrent(trackIndex);
            m_Tracks[trackIndex] = entry;
            if (old != null)
            {
                old.next = null;
                Raise(End, old);
            }
            return entry;
        }

        // Queued after the track's last entry: with delay <= 0 it starts when that entry's animation
        // ends (its current loop, for a looping one) plus delay; with delay > 0, that long after it starts.
        public TrackEntry AddAnimation(int trackIndex, string animationName, bool loop, float delay)
        {
            TrackEntry entry = NewEntry(trackIndex, animationName, loop);
            TrackEntry last = GetCurrent(trackIndex);
            if (last == null)
            {
                m_Tracks[trackIndex] = entry;
                entry.wait = Math.Max(0f, delay);
                return entry;
            }
            while (last.next != null) last = last.next;
            last.next = entry;
            if (delay <= 0f)
            {
                float d = last.Animation.duration;
                if (d > 0f) delay += last.Loop ? d * (1 + (int)((last.trackTime + Epsilon) / d)) : Math.Max(d, last.trackTime);
                else delay += last.trackTime;
            }
            entry.startAt = Math.Max(0f, delay);
            return entry;
        }

        public void ClearTracks()
        {
            TrackEntry[] old = m_Tracks.ToArray();
            m_Tracks.Clear();
            foreach (TrackEntry e in old)
            {
                if (e == null) continue;
                e.next = null;
                Raise(End, e);
            }
        }

        internal void ClearTrack(int trackIndex)
        {
            TrackEntry old = GetCurrent(trackIndex);
            if (old == null) return;
            m_Tracks[trackIndex] = null;
            old.next = null;
            Raise(End, old);
        }

        TrackEntry NewEntry(int trackIndex, string animationName, bool loop)
        {
            if (animationName == null) throw new ArgumentNullException(nameof(animationName));
            if (trackIndex < 0) throw new ArgumentOutOfRangeException(nameof(trackIndex));
            m_Used?.Invoke();
            while (m_Tracks.Count <= trackIndex) m_Tracks.Add(null);
            Animation animation = m_Data.skeletonData?.FindAnimation(animationName) ?? new Animation(animationName, 1f);
            return new TrackEntry(trackIndex, animation, loop);
        }

        // One frame of dt seconds. Handlers may set, add or clear animations as it runs.
        internal void Update(float dt)
        {
            for (int i = 0; i < m_Tracks.Count; i++)
            {
                TrackEntry e = m_Tracks[i];
                if (e == null) continue;
                float delta = dt;
                if (e.wait > 0f)
                {
                    e.wait -= delta;
                    if (e.wait > 0f) continue;
                    delta = -e.wait;
                    e.wait = 0f;
                }
                float before = e.trackTime;
                e.trackTime += delta;
                float d = e.Animation.duration;
                int completes;
                if (e.Loop) completes = d > 0f ? (int)((e.trackTime + Epsilon) / d) - (int)((before + Epsilon) / d) : 1;
                else completes = !e.completed && e.trackTime + Epsilon >= d ? 1 : 0;
                if (!e.Loop && completes > 0) e.completed = true;
                bool replaced = false;
                for (int k = 0; k < completes && !replaced; k++)
                {
                    e.OnComplete();
                    Raise(Complete, e);
                    replaced = GetCurrent(i) != e;
                }
                if (replaced) continue;
                TrackEntry next = e.next;
                if (next != null && e.trackTime + Epsilon >= next.startAt)
                {
                    e.next = null;
                    next.trackTime = Math.Max(0f, e.trackTime - next.startAt);
                    m_Tracks[i] = next;
                    Raise(End, e);
                }
            }
        }

        internal static void Raise(TrackEntryDelegate handlers, TrackEntry entry)
        {
            if (handlers == null) return;
            foreach (TrackEntryDelegate h in handlers.GetInvocationList())
            {
                try { h(entry); }
                catch (Exception e) { PlayerLoop.Log(e); }
            }
        }
    }
}
