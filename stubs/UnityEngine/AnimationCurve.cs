// Stand-in for Unity's AnimationCurve (UnityEngine is absent here): no file or prefab gives a curve
// a key, and an empty curve evaluates to 0, as in Unity.
using System;

namespace UnityEngine
{
    [Serializable]
    public class AnimationCurve
    {
        public float Evaluate(float time) { return 0f; }
    }
}
