/*
 * Pairs a theme value with a colour, defaulting to white.
 */
using UnityEngine;

[System.Serializable]
public class ThemeImageColorDomain {
    [ThemesType]
    public int theme;
    public Color color = Color.white;
}
