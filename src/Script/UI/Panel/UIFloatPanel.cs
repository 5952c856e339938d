/*
 * Exposes the most recently awakened panel as Instance, and clears it on destroy only if no later
 * panel has replaced it.
 */
using UnityEngine;

/// <summary>
/// 浮动面板，显示时滚动单词暂停
/// </summary>
public class UIFloatPanel : MonoBehaviour
{
    public static UIFloatPanel Instance { get; private set; }

    void Awake()
    {
        Instance = this;
    }

    void OnDestroy()
    {
        if (Instance == this)
        {
            Instance = null;
        }
    }
}
