// Stand-in for Unity's cameras, canvases, renderers, particles, legacy Animation and audio
// components (the engine is absent here): they hold their values; nothing is drawn or heard.
// Screen space = world space here, so the camera's conversions are the identity.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public static Camera main
        {
            get
            {
                Camera first = null;
                foreach (Object o in Scene.ActiveObjectsOfType(typeof(Camera)))
                {
                    var c = (Camera)o;
                    if (!c.enabled) continue;
                    if (c.gameObject.CompareTag("MainCamera")) return c;
                    if (first == null) first = c;
                }
                // With enabled cameras but none tagged MainCamera, this returns the first one
                // found, where Unity's Camera.main returns null.
                return first;
            }
        }
        public static Camera[] allCameras
        {
            get
            {
                var list = new List<Camera>();
                foreach (Object o in Scene.ActiveObjectsOfType(typeof(Camera))) if (((Camera)o).enabled) list.Add((Camera)o);
                return list.ToArray();
            }
        }
        public RenderTexture targetTexture { get; set; }
        public void Render() { }
    }

    public sealed class Canvas : Behaviour
    {
        public Camera worldCamera { get; set; }
        public bool overrideSorting { get; set; }
        public int sortingOrder { get; set; }
    }

    public sealed class CanvasGroup : Behaviour
    {
        public float alpha { get; set; } = 1f;
        public bool blocksRaycasts { get; set; } = true;
    }

    public class Renderer : Component
    {
        public bool enabled { get; set; } = true;
        public int sortingOrder { get; set; }
        public Material material { get; set; }
    }

    public class MeshRenderer : Renderer { }

    public class LineRenderer : Renderer
    {
        readonly List<Vector3> m_Positions = new List<Vector3>();
        public Color startColor { get; set; } = Color.white;
        public Color endColor { get; set; } = Color.white;
        public int positionCount
        {
            get { return m_Positions.Count; }
            set { while (m_Positions.Count > value) m_Positions.RemoveAt(m_Positions.Count - 1); while (m_Positions.Count < value) m_Positions.Add(Vector3.zero); }
        }
        public void SetPosition(int index, Vector3 position) { m_Positions[index] = position; }
    }

    public sealed class ParticleSystem : Component
    {
        public struct EmissionModule
        {
            internal ParticleSystem m_System;
            public bool enabled { get { return m_System.m_Emitting; } set { m_System.m_Emitting = value; } }
        }
        internal bool m_Emitting = true;
        public EmissionModule emission { get { return new EmissionModule { m_System = this }; } }
        /// <summary>
        /// Stays false until Play is called; in Unity, a system with playOnAwake (on by default) is
        /// already playing once its object is active.
        /// </summary>
        public bool isPlaying { get; private set; }
        public void Play() { isPlaying = true; }
        public void Stop() { isPlaying = false; }
    }

    public sealed class AnimationClip : Object { }

    public sealed class AnimationState
    {
        public float time { get; set; }
        public float speed { get; set; } = 1f;
        public AnimationClip clip { get; internal set; }
    }

    // Legacy animation: holds its clips by name and what it plays; nothing moves.
    public sealed class Animation : Behaviour
    {
        readonly Dictionary<string, AnimationState> m_States = new Dictionary<string, AnimationState>();
        public AnimationClip clip { get; set; }
        public bool isPlaying { get; private set; }
        public AnimationState this[string name]
        {
            get
            {
                AnimationState s;
                // An unknown name makes a new state holding a new clip of that name, where Unity's
                // indexer gives null.
                if (!m_States.TryGetValue(name, out s)) m_States[name] = s = new AnimationState { clip = new AnimationClip { name = name } };
                return s;
            }
        }
        public bool Play() { return Play(clip != null ? clip.name : ""); }
        /// <summary>
        /// The name is ignored and true is returned even with no such clip, while Unity returns
        /// false when the clip can't be played.
        /// </summary>
        public bool Play(string animation) { isPlaying = true; return true; }
        public void Stop() { isPlaying = false; }
    }

    public sealed class AudioSource : Behaviour
    {
        float m_StartedAt = -1f;
        public AudioClip clip { get; set; }
        public float volume { get; set; } = 1f;
        public bool loop { get; set; }
        public bool mute { get; set; }
        public bool isPlaying { get { return m_StartedAt >= 0 && (loop || clip != null && Time.time - m_StartedAt < clip.length); } }
        public void Play() { m_StartedAt = Time.time; }
        public void Stop() { m_StartedAt = -1f; }
        public void PlayOneShot(AudioClip oneShot, float volumeScale) { lastOneShot = oneShot; }
        internal AudioClip lastOneShot;
    }

    public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }
}
