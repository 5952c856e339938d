/*
 * Keeps a global flag that gates UI input; each set also enables or disables the EventSystem found
 * in the scene, if there is one.
 */
using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// 全局输入开关：关闭时屏蔽 UI 点击，各界面的 Esc 也不响应
/// </summary>
public static class UIEventSystem
{
    private static bool _enableInput = true;

    public static bool EnableInput
    {
        get
        {
            return _enableInput;
        }
        set
        {
            _enableInput = value;
            // Only the EventSystem present at this moment is changed; one created later keeps its
            // own enabled state.
            EventSystem eventSystem = Object.FindObjectOfType<EventSystem>();
            if (eventSystem != null)
            {
                eventSystem.enabled = value;
            }
        }
    }
}
