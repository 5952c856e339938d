/*
 * Holds per-theme letter and decoration sprites on a prefab in Resources and serves them by name.
 * Inst loads the "ThemesAssets" prefab on first use and keeps its component, throwing a
 * UnityException if the prefab is missing. GetSpriteFromName picks the ThemesInfos at the index of
 * the current ThemesState, so _ThemesInfos must follow that enum's order, and it reads the field
 * named after the sprite by reflection.
 */
using System;
using UnityEngine;

public class ThemesAssets : MonoBehaviour
{
	public ThemesInfos[] _ThemesInfos;
	
	private static ThemesAssets _inst;
	public static ThemesAssets Inst
	{
		get
		{
			if (_inst == null)
			{
				var loadPfb = Resources.Load<GameObject>("ThemesAssets");
				if (loadPfb == null)
				{
					throw new UnityException("no ThemesAssets pfb");
				}

				_inst = loadPfb.GetComponent<ThemesAssets>();
			}

			return _inst;
		}
	}
	public Sprite GetSpriteFromName(string Name)
	{
		Sprite sprite = null;
        ThemesInfos ThemesInfo = _ThemesInfos[(int)MonoSingleton<GameData>.Instance.Themes.ThemesState];
        Type myType = typeof(ThemesInfos);
        // Tries the exact name and then its upper case, so "a" reads field A. A name with no
        // field, or a field that holds no Sprite, yields null.
        if (myType.GetField(Name)!=null)
        {
            sprite = myType.GetField(Name).GetValue(ThemesInfo) as Sprite;
        }else if (myType.GetField(Name.ToUpper()) != null)
        {
            sprite = myType.GetField(Name.ToUpper()).GetValue(ThemesInfo) as Sprite;
        }
		return sprite;
	}
    //是否有这个图片资源
    public bool HasSpriteOfName(string Name)
    {
        // Checks only that the field exists, not that it holds a sprite, and does not depend on
        // the current theme.
        bool hasSprite = false;
        if (typeof(ThemesInfos).GetField(Name) != null)
        {
            hasSprite = true;
        }
        else if (typeof(ThemesInfos).GetField(Name.ToUpper()) != null)
        {
            hasSprite = true;
        }
        return hasSprite;
    }

}
/// <summary>
/// Serializable so each theme's sprites can be assigned in the inspector; the field names are the
/// lookup keys used by ThemesAssets.
/// </summary>
[Serializable]
public class ThemesInfos
{
	public Sprite A;
	public Sprite B;
	public Sprite C;
	public Sprite D;
	public Sprite E;
	public Sprite F;
	public Sprite G;
	public Sprite H;
	public Sprite I;
	public Sprite J;
	public Sprite K;
	public Sprite L;
	public Sprite M;
	public Sprite N;
	public Sprite O;
	public Sprite P;
	public Sprite Q;
	public Sprite R;
	public Sprite S;
	public Sprite T;
	public Sprite U;
	public Sprite V;
	public Sprite W;
	public Sprite X;
	public Sprite Y;
	public Sprite Z;
	public Sprite I0;

	public Sprite Clear;
    public Sprite Clip;
    public Sprite Flower;
    public Sprite HeadBg;
    public Sprite pie;
    public Sprite rollingPin;
}
