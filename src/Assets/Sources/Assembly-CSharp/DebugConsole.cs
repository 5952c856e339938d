/*
 * Logs an object to the Unity console, wrapping it in a rich-text color tag unless the color's
 * alpha is zero or less.
 */
using UnityEngine;


public static class DebugConsole
{
    // 带颜色输出到控制台，颜色为默认值（透明）时不加颜色
    public static void log(object obj, Color color, bool cls)
    {
        if (color.a <= 0f)
        {
            Debug.Log(obj);
            return;
        }
        // Channels are truncated, not rounded: Color(1, 0.5, 0) gives 255, 127, 0, which becomes
        // "FF7F00".
        string hex = string.Format("{0:X2}{1:X2}{2:X2}", (int)(color.r * 255), (int)(color.g * 255), (int)(color.b * 255));
        Debug.Log(string.Format("<color=#{0}>{1}</color>", hex, obj));
    }
}
