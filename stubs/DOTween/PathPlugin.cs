// Stand-in for DOTween's path plugin (DG.Tweening.Plugins; the plugin is absent here): a point on a
// path from a start point through waypoints, at a fraction of its length (straight or Catmull-Rom).
using UnityEngine;

namespace DG.Tweening.Plugins
{
    internal static class PathPlugin
    {
        internal static Vector3 Evaluate(Vector3 start, Vector3[] waypoints, PathType type, float t)
        {
            int n = waypoints.Length + 1;
            if (n < 2) return start;
            Vector3 P(int i) { return i <= 0 ? start : waypoints[System.Math.Min(i, n - 1) - 1]; }

            float total = 0f;
            for (int i = 0; i < n - 1; i++) total += Vector3.Distance(P(i), P(i + 1));
            if (total <= 0f) return P(n - 1);

            float d = Mathf.Clamp01(t) * total;
            for (int i = 0; i < n - 1; i++)
            {
                float len = Vector3.Distance(P(i), P(i + 1));
                if (d > len && i < n - 2) { d -= len; continue; }
                float u = len > 0f ? Mathf.Clamp01(d / len) : 1f;
                if (type == PathType.Linear) return Vector3.LerpUnclamped(P(i), P(i + 1), u);
                Vector3 p0 = P(i == 0 ? 0 : i - 1), p1 = P(i), p2 = P(i + 1), p3 = P(i + 2);
                float u2 = u * u, u3 = u2 * u;
                return 0.5f * (2f * p1 + (p2 - p0) * u + (2f * p0 - 5f * p1 + 4f * p2 - p3) * u2 + (3f * p1 - p0 - 3f * p2 + p3) * u3);
            }
            return P(n - 1);
        }
    }
}
