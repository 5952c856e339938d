/*
 * Applies the active theme to one grid square. Awake builds per-theme background color tables and
 * a name list of the letter sprites. Start, or a later ExcuteThemes call such as the one from
 * ThemesUIGamePlay.SwitchingThemes, reads GameData's ThemesState to choose the Easter or Cheese
 * sprites and colors. ExcuteBg tints and re-sprites this object's Image by the SquareBgColor key
 * and the SquareBg name. ExcuteWord puts a letter sprite on the child named "Word", preferring the
 * ThemesAssets skin sprite and fitting it to sizeHeight. Awake must run before either, since the
 * tables and _ImageNames are filled there.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

public class Square : MonoBehaviour {

	Dictionary<string, Color> BgCheeseColors;
	public Sprite[] BgCheese;
	public Sprite[] WordCheese;
	Dictionary<string,Color> BgEasterColors;
	public Sprite[] BgEaster;
	public Sprite[] WordEaster;
	public string SquareBg;
	public string SquareBgColor;
	public string word;
	public float alpha;
	public float bgAlpha;
	public float sizeHeight;
	public bool isHint;
    private string[] _ImageNames = new string[0];
    private Sprite[] OriginImages = new Sprite[0];
	// Use this for initialization
	void Awake () {
        // The longer of the two letter arrays supplies the names and fallback sprites, and on a
        // tie the Cheese array is used. _ImageNames[i] stays parallel to OriginImages[i], which
        // ExcuteWord relies on.
        if (WordCheese.Length>= WordEaster.Length)
        {
            OriginImages = WordCheese;
        }
        else
        {
            OriginImages = WordEaster;
        }
        _ImageNames = new string[OriginImages.Length];
        for (int i = 0, iMax = OriginImages.Length; i < iMax; i++)
        {
            _ImageNames[i] = OriginImages[i].name;
        }
        ExcuteBgCheeseColor ();
		ExcuteBgEasterColor ();
	}

	// Use this for initialization
	public void Start () {
		ExcuteThemes ();
	}

	/// <summary>
	/// Rebuilds only the Cheese table, and only while the Cheese theme is active.
	/// </summary>
	void ExcuteBgColor()
	{
		if (MonoSingleton<GameData>.Instance.Themes.ThemesState == ThemesState.Cheese)
		{
			ExcuteBgCheeseColor ();
		}
	}

	void ExcuteBgCheeseColor()
	{
		BgCheeseColors = new Dictionary<string, Color>();

		// Every entry has alpha 0. ExcuteBg replaces that alpha with bgAlpha for every key except
		// "Transparent", so only that key stays invisible.
		BgCheeseColors ["Transparent"] = new Color( 255,255,255,0 );
		BgCheeseColors ["Empty"] = new Color32 (203,199,156,0);
		BgCheeseColors ["Word"] = new Color32( 122,187,74,0);
		BgCheeseColors ["Star"] = new Color32(119,167,198,0);
        BgCheeseColors["StarMap"] = new Color32(164, 207, 208, 0);
    }
    void ExcuteBgEasterColor()
	{
		BgEasterColors = new Dictionary<string, Color>();
        BgEasterColors["Transparent"] = new Color(255, 255, 255, 0);
        BgEasterColors["Empty"] = new Color32(203, 199, 156, 0);
		BgEasterColors ["Word"] = new Color32(237,217,50,0);
		BgEasterColors ["Star"] = new Color32(119,167,198,0);
        BgEasterColors["StarMap"] = new Color32(164, 207, 208, 0);
    }

	public void ExcuteThemes()
	{
		ExcuteBackgournd ();
		ExcuteWord ();
	}

	public void ExcuteBackgournd()
	{
		if (MonoSingleton<GameData>.Instance.Themes.ThemesState == ThemesState.Easter) {
			ExcuteBg (BgEaster, BgEasterColors);
		} else {
			ExcuteBg (BgCheese, BgCheeseColors);
		} 
	}

	void ExcuteBg(Sprite[] sprites,Dictionary<string,Color> BgColors)
	{
		Image BgImage = GetComponent<Image> ();
        // An unknown SquareBgColor keeps the Image's current color, but its alpha is still set to
        // bgAlpha below.
        if (BgColors.ContainsKey (SquareBgColor)) {
			BgImage.color = BgColors [SquareBgColor];
		}
		if (SquareBgColor!="Transparent") {
			BgImage.color = new Color (BgImage.color.r, BgImage.color.g, BgImage.color.b, bgAlpha);
		}
		
		// With no SquareBg name the sprite is left as it is. Otherwise the first sprite whose name
		// matches ignoring case is used, and no match also leaves the sprite unchanged.
		if(SquareBg == string.Empty)
		{
			return;
		}
		foreach(Sprite sprite in sprites)
		{
            if (SquareBg.ToUpper() == sprite.name.ToUpper())
            {
                BgImage.sprite = sprite;
                break;
            }
			
		}
	}

	public void ExcuteWord()
	{
		if (MonoSingleton<GameData>.Instance.Themes.ThemesState == ThemesState.Easter) {
			ExcuteWord (WordEaster);
		} else {
			ExcuteWord (WordCheese);
		} 
	}

	void ExcuteWord(Sprite[] sprites)
	{
		Transform WordTra = this.transform.Find ("Word");

		Image WordImage = WordTra.GetComponent<Image> ();
        WordImage.color = new Color(WordImage.color.r, WordImage.color.g, WordImage.color.b, alpha);

		// An empty word shows the sprite at index 28 of the array passed in, so each word array
		// needs at least 29 entries.
		if (word == string.Empty) {
			WordImage.sprite = sprites [28];
            return;
		}

		// The match is by name across OriginImages whatever the theme; the sprites argument is
		// used only for the index-28 fallback.
		for (int i = 0, iMax = _ImageNames.Length; i < iMax; i++) {
			if (word.ToUpper () == _ImageNames [i].ToUpper ()) {
                Sprite sp;
                //尝试从当前皮肤目录中获取字母的皮肤图片资源
                if (ThemesAssets.Inst.HasSpriteOfName(_ImageNames[i]))
                {
                    sp = ThemesAssets.Inst.GetSpriteFromName(_ImageNames[i]);
                }
                else
                {
                    //复用资源存储器没有这个图片 使用键盘字母的原图
                    sp = OriginImages[i];
                }
                // HasSpriteOfName only checks that a ThemesInfos field exists, so an unassigned
                // field comes back null here and falls back as an empty word does.
                if (sp==null)
                {
                    Debug.LogError("皮肤里没有这个图片:"+word);
                    WordImage.sprite = sprites[28];
                    break;
                }

                WordImage.sprite = sp;
                WordImage.SetNativeSize ();

				//设置word的宽度
				float sizeWidth = WordImage.GetComponent<RectTransform> ().sizeDelta.x;
				float sizeH = WordImage.GetComponent<RectTransform> ().sizeDelta.y;

				// Fits the letter to 90% of sizeHeight and scales the width by the same factor to
				// keep its aspect. For example, sizeHeight 100 and a native 60x80 sprite give
				// 67.5x90, lowered by sizeHeight/20 = 5.
				float height = sizeHeight - sizeHeight / 10;
				float width = sizeWidth * (height / sizeH);

				WordImage.GetComponent<RectTransform> ().sizeDelta = new Vector2 (width, height);
				WordImage.GetComponent<RectTransform> ().localPosition = new Vector3 (0, -sizeHeight / 20);
				break;
			} 
		}
	}

	/// <summary>
	/// Reapplies only the word alpha and keeps the current sprite and size.
	/// </summary>
	public void ExcuteWordAlpha()
	{
		Transform WordTra = this.transform.Find ("Word");
		Image WordImage = WordTra.GetComponent<Image> ();
		WordImage.color = new Color (WordImage.color.r, WordImage.color.g, WordImage.color.b, alpha);
	}
}
