/// <summary>
/// Theme names saved as strings; ThemeManager loads by value: Default 0, Cheese 1, Easter 2.
/// </summary>
public enum ThemesState
{
    Default,
    Cheese,
    Easter
}
