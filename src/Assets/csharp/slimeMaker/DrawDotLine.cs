/*
 * Draws the tutorial's guide line and moves a Spine finger along it. Instance prefers a scene
 * object, otherwise instantiates the DrawDotLine prefab. Calls must come in order: InitM_Points
 * stores the points, DrawLine pushes them into the LineRenderer, and FingerAni must be assigned
 * before FingerMove, which also needs at least one point. ClearLine empties both the point list
 * and the renderer.
 */
using DG.Tweening;
using Spine.Unity;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 新手引导的点线和手指动画
/// </summary>
public class DrawDotLine : MonoBehaviour
{
    private static DrawDotLine _instance;
    public static DrawDotLine Instance
    {
        get
        {
            if (null == _instance)
            {
                _instance = FindObjectOfType<DrawDotLine>();
                if (null == _instance)
                {
                    _instance = Instantiate(ResourceManager.LoadMono<DrawDotLine>("Prefab/Canvas", "DrawDotLine"));
                }
            }
            return _instance;
        }
    }

    /// <summary>
    /// 手指经过每个字母的时间
    /// </summary>
    public float fingerDuration = 0.5f;

    private LineRenderer lineRenderer;
    private List<Vector3> m_Points = new List<Vector3>();
    private GameObject fingerAni = null;

    public GameObject FingerAni
    {
        set
        {
            fingerAni = value;
        }
    }

    private void Awake()
    {
        if (null == _instance)
        {
            _instance = this;
        }
        lineRenderer = GetComponent<LineRenderer>();
    }

    public void ClearLine()
    {
        m_Points.Clear();
        lineRenderer.positionCount = 0;
    }

    public void InitM_Points(List<Vector3> points)
    {
        // Copies the list, so later changes to the caller's list do not move the line.
        m_Points = new List<Vector3>(points);
    }

    public void DrawLine()
    {
        lineRenderer.positionCount = m_Points.Count;
        for (int i = 0; i < m_Points.Count; i++)
        {
            lineRenderer.SetPosition(i, m_Points[i]);
        }
    }

    /// <summary>
    /// 方法说明:手指沿点线循环移动
    /// </summary>
    public void FingerMove()
    {
        fingerAni.transform.DOKill();
        // Throws when no points are set; the finger starts at the first point.
        fingerAni.transform.position = m_Points[0];

        SkeletonAnimation skeletonAnimation = fingerAni.GetComponent<SkeletonAnimation>();
        skeletonAnimation.AnimationState.SetAnimation(0, "rc", false);
        skeletonAnimation.AnimationState.AddAnimation(0, "xh", true, 0f);

        // Total path time scales with the point count: 4 points at 0.5 s give 2 s per lap.
        // SetLoops(-1) repeats forever until the next FingerMove kills it.
        fingerAni.transform.DOPath(m_Points.ToArray(), fingerDuration * m_Points.Count, PathType.Linear, PathMode.Full3D, 10).SetEase(Ease.Linear).SetLoops(-1);
    }
}
