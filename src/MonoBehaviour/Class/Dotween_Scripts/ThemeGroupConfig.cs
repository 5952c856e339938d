/*
 * Holds the theme list on a prefab loaded from Resources at Config/ThemeGroupConfig. Instance
 * returns the component on the prefab asset itself, not on an instantiated copy, and throws when
 * the prefab is missing. GetConfig returns the first theme whose type matches, or null.
 */
using System.Collections.Generic;
using UnityEngine;

public class ThemeGroupConfig : MonoBehaviour
{
    private static ThemeGroupConfig _instance;
    public static ThemeGroupConfig Instance
    {
        get
        {
            if (_instance == null)
            {
                GameObject go = Resources.Load<GameObject>("Config/ThemeGroupConfig");
                if (go == null)
                    throw new UnityException("no ThemeGroupConfig pfb");
                _instance = go.GetComponent<ThemeGroupConfig>();
            }
            return _instance;
        }
    }

    public List<ThemeConfig> themes = new List<ThemeConfig>();

    public ThemeConfig GetConfig(int type)
    {
        for (int i = 0; i < themes.Count; i++)
        {
            if (themes[i].type == type)
                return themes[i];
        }
        return null;
    }
}
