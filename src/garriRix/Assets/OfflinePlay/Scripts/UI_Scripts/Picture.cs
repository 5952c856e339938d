/*
 * Sets an Image's tint, sprite and optional size from a sprite name, based on the current theme.
 * Awake picks the longer sprite array as the lookup table and caches its names. Start calls
 * ExcuteThemes, which applies the theme colour. It then finds ImageName in the table, ignoring
 * case, and prefers a ThemesAssets sprite with the same name. ExcutePosition sets the anchored
 * position by theme on its own.
 */
using UnityEngine;
using UnityEngine.UI;

public class Picture : MonoBehaviour 
{
    public Sprite[] ImagesCheese;
    public Sprite[] ImagesEaster;
    public Color32 CheeseColor = Color.white;
    public Color32 EasterColor = Color.white;

    public Vector2 CheesePosition;
    public Vector2 EasterPosition;
    public string ImageName;
    public bool isSetNSize = true;
    public bool isStarLetter;
    public float sizeHeight = -1.0f;
    public float alpha = 1.0f;
    public AnimationCurve loop;

    //提高图片获得速度
    string[] _ImageNames = new string[0];
    Sprite[] OriginImages = new Sprite[0];
    void Awake()
    {
        // Ties go to ImagesCheese; only the chosen array is searched. For example, 5 cheese and 3
        // easter sprites means the cheese names are used.
        if (ImagesCheese.Length >= ImagesEaster.Length)
        {
            OriginImages = ImagesCheese;
        }
        else
        {
            OriginImages = ImagesEaster;
        }
        _ImageNames = new string[OriginImages.Length];
        for (int i = 0, n = OriginImages.Length; i < n; i++)
        {
            _ImageNames[i] = OriginImages[i].name;
        }
    }
	void Start () 
    {
        ExcuteThemes();
	}
	public void ExcuteThemes()
	{
        ExcuteCheeseBg();
	}
    public void ExcutePosition()
    {
        // Any theme other than Cheese gets EasterPosition, while the colour test below gives
        // CheeseColor to any theme other than Easter.
        if (MonoSingleton<GameData>.Instance.Themes.ThemesState == ThemesState.Cheese)
        {
            GetComponent<RectTransform>().anchoredPosition = CheesePosition;
        }
        else
        {
            GetComponent<RectTransform>().anchoredPosition = EasterPosition;
        }
    }


    private void ExcuteCheeseBg()
    {
        var img = GetComponent<Image>();
        if (MonoSingleton<GameData>.Instance.Themes.ThemesState == ThemesState.Easter)
        {
            img.color = EasterColor;
        }
        else
        {
            img.color=CheeseColor;
        }
        // An empty name or empty table hides the image by zeroing alpha but keeps its tint. A name
        // that matches nothing leaves the sprite unchanged and visible.
        if (ImageName == string.Empty || _ImageNames.Length==0)
        {
            img.color = new Color(img.color.r, img.color.g, img.color.b, 0);
            return;
        }
        for (int i = 0, n = _ImageNames.Length; i < n; i++)
        {
            if (ImageName.ToString().ToUpper() == _ImageNames[i].ToUpper())
            {
                Sprite sp;
                // A sprite from the theme assets overrides the built-in array entry.
                if (ThemesAssets.Inst.HasSpriteOfName(_ImageNames[i]))
                {
                    sp = ThemesAssets.Inst.GetSpriteFromName(_ImageNames[i]);
                }
                else
                {
                    sp = OriginImages[i];
                }
                // A null sprite hides the image instead of assigning it.
                if (sp == null)
                {
                    img.color = new Color(img.color.r, img.color.g, img.color.b, 0);
                    return;
                }
                else
				{
                    img.color = new Color(img.color.r, img.color.g,img.color.b, alpha);
                }
                img.sprite = sp;
                if (isSetNSize)
				{
                    img.SetNativeSize();

				}
                // -1 is the value that turns resizing off.
                if (sizeHeight != -1)
                {
                    float width = GetComponent<RectTransform>().sizeDelta.x;
                    float height = GetComponent<RectTransform>().sizeDelta.y;

                    // Height becomes 90% of sizeHeight and width keeps the aspect ratio. For
                    // example, sizeHeight 200 with size 300×150 gives height 180 and width
                    // 300×180/150 = 360.
                    float newHeight = sizeHeight - sizeHeight/10.0f;
                    float newWidth = width * (newHeight / height);

                    // Unless isStarLetter is set, width never goes below 100.
                    if (!isStarLetter && newWidth<100)
                    {
                        newWidth=100;
                    }
                  GetComponent<RectTransform>().sizeDelta = new Vector2(newWidth, newHeight);
                }
                // Only the first matching name is applied.
                break;
            }
        }
    }
}
