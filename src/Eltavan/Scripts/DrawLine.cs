/*
 * Draws the swipe line through the letters the player has selected. Instance prefers a scene
 * object, otherwise instantiates the DrawLine prefab. Update polls WordsManager each frame: when
 * IsSelected is set, it appends WordPosition, redraws, and plays a combo sound from the second
 * point on. ClearLine and RemoveLastVertex shrink the point list and redraw the same way.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 手指滑动时连接所选字母的线
/// </summary>
public class DrawLine : MonoBehaviour
{
    private static DrawLine _instance;
    public static DrawLine Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = FindObjectOfType<DrawLine>();
                if (_instance == null)
                {
                    _instance = Instantiate(ResourceManager.LoadMono<DrawLine>("Prefab/Canvas", "DrawLine"));
                }
            }
            return _instance;
        }
    }

    private LineRenderer lineRenderer;
    private List<Vector3> m_Points = new List<Vector3>();

    void Awake()
    {
        if (_instance == null)
        {
            _instance = this;
        }
        lineRenderer = GetComponent<LineRenderer>();
    }

    void Update()
    {
        //新选中的字母加入连线
        if (MonoSingleton<WordsManager>.Instance.IsSelected)
        {
            // Consumed here so each selection is added to the line only once.
            MonoSingleton<WordsManager>.Instance.IsSelected = false;
            m_Points.Add(MonoSingleton<WordsManager>.Instance.WordPosition);
            SetPositions();
            if (m_Points.Count > 1)
            {
                PlayAudio();
            }
        }
    }

    public void PlayAudio()
    {
        // The sound rises with the line length and caps at 8 points: 3 points play
        // "word_lined_combo2", and 12 points play "word_lined_combo7".
        int count = Mathf.Min(m_Points.Count, 8);
        if (count > 1)
        {
            MonoSingleton<LevelSounds>.Instance.PlayAudio("word_lined_combo" + (count - 1));
        }
        else
        {
            // Reached only when PlayAudio is called directly with fewer than two points.
            MonoSingleton<LevelSounds>.Instance.PlayAudio("word_lined_combo");
        }
    }

    public void ClearLine()
    {
        m_Points.Clear();
        SetPositions();
    }

    public void RemoveLastVertex()
    {
        // Throws when the line has no points.
        m_Points.RemoveAt(m_Points.Count - 1);
        SetPositions();
    }

    private void SetPositions()
    {
        lineRenderer.positionCount = m_Points.Count;
        for (int i = 0; i < m_Points.Count; i++)
        {
            lineRenderer.SetPosition(i, m_Points[i]);
        }
    }
}
