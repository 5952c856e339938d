/*
 * Draws one letter tile. SetABC takes the sprite from the theme's ThemeConfig and keeps the old
 * sprite if there is no config. The background gets the first matching bgColors entry, or white.
 */
using UnityEngine;
using UnityEngine.UI;

public class ThemeUIItemWord : MonoBehaviour {

	public Image bg;
	public Image word;

	public ThemeImageColorDomain[] bgColors = new ThemeImageColorDomain[0];

	public void SetABC(int themeType,string abc)
	{
		ThemeConfig config = ThemeGroupConfig.Instance.GetConfig (themeType);
		if (config != null) {
			word.sprite = config.abc.GetSprite (abc);
			word.SetNativeSize ();
		}
		bg.color = GetBgColor (themeType);
	}

	Color GetBgColor(int themeType)
	{
		Color color = Color.white;
		for(int i =0; i< bgColors.Length; i++)
		{
			if (bgColors [i].theme == themeType) {
				color = bgColors [i].color;
				break;
			}
		}
		return color;
	}
}
