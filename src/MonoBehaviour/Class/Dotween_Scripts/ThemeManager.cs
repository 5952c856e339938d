/*
 * Holds the active theme config, loaded on first read from the theme name saved in PlayerPrefs
 * (Cheese if none is saved) or replaced by LoadTheme.
 */
using System;
using UnityEngine;

public static class ThemeManager
{
    private static ThemeConfig _nowTheme;
    public static ThemeConfig NowTheme
    {
        get
        {
            if (_nowTheme == null)
            {
                // Enum.Parse throws on a saved name that matches no ThemesState member.
                ThemesState state = (ThemesState)Enum.Parse(typeof(ThemesState), PlayerPrefs.GetString("ThemesState", "Cheese"));
                LoadTheme((int)state);
            }
            return _nowTheme;
        }
    }

    public static void LoadTheme(int type)
    {
        _nowTheme = ThemeGroupConfig.Instance.GetConfig(type);
    }
}
