/*
 * Asset storing the current theme; ClearImage casts it to int to index theme assets.
 */
using UnityEngine;

public class Themes : ScriptableObject
{
    public ThemesState ThemesState;
}
