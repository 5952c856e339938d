/*
 * Sizes a single letter tile. SetABC stores the letter, then DoTheme looks up its sprite in the
 * shared setting, scales the image to a fixed height and sizes the tile's own rect either around
 * the image (tight) or as a square. Width and TightWidth read back those two rects so callers can
 * lay tiles out in a row.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 一个字母组件，基本，只保存数据与展示
/// </summary>
public class UIScrollBaseAbc : MonoBehaviour {
    public Image abcImg;

    [NonSerialized]
    public UIScrollLineAbcSetting set = new UIScrollLineAbcSetting();

    private string _abc;

    public string Abc{get{return _abc;}}

    protected void DoTheme()
    {
        if (_abc != null)
        {
            abcImg.sprite = set.abcSprites.GetSprite(_abc);
            abcImg.color = Color.white;
            abcImg.SetNativeSize();

            RectTransform t = (RectTransform)abcImg.transform;
            Vector2 size = t.sizeDelta;
            float canSize = set.size * set.fitFactor;
            // Width is scaled by the same ratio as height, keeping the sprite's aspect; e.g. a
            // 40x50 sprite with size 100 and fitFactor 0.8 becomes 64x80.
            float factor = canSize / size.y;
            size.y = canSize;
            size.x *= factor;
            t.sizeDelta = size;

            RectTransform p = (RectTransform)transform;
            Vector2 pSize;
            if (set.tight)
            {
                pSize = size;
                pSize.y = set.size;
                if (set.fitFactor > 0)
                {
                    // Tight mode pads the width by the inverse fit factor, as the height is; the
                    // check avoids dividing by zero.
                    pSize.x /= set.fitFactor;
                }
            }
            else
            {
                pSize = new Vector2(set.size, set.size);
            }
            p.sizeDelta = pSize;
        }
    }

    public void SetABC(string abc)
    {
        _abc = abc;
        DoTheme();
    }

    /// <summary>
    /// 组件占有的宽度
    /// </summary>
    public float Width { 
        get {
            RectTransform t = (RectTransform)transform;
            return t.sizeDelta.x;
        } 
    }

     /// <summary>
    /// 显示的Image占有的宽度
    /// </summary>
    public float TightWidth { 
        get {
            RectTransform t = (RectTransform)abcImg.transform;
            return t.sizeDelta.x;
        } 
    }
}

[Serializable]
public class UIScrollLineAbcSetting
{
    /// <summary>
    /// 宽度紧凑
    /// </summary>
    [Header("为true时，紧凑排列")]
    public bool tight;
    public SpriteConfig abcSprites;
    public float size = 100;
    /// <summary>
    /// 字母间隔
    /// </summary>
    [Header("字母间隔")]
    public float space = 10;
    public float fitFactor = 0.8f;
}
