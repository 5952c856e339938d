/*
 * Dresses one chapter header with theme sprites and colours, and plays the pop-in animation for
 * its clear badge. ExcuteThemes runs six setters in turn. Each setter looks a sprite up by a name
 * field that the owner sets beforehand, and most of them then recolour according to
 * CheckChapterColor, which compares ChapterIndex with the solved chapter in GameData. Only the
 * clip, label-background and label-text setters depend on the Cheese theme. The clear sprite comes
 * from the current theme's entry in ThemesAssets. ExcuteClearScale is the animated alternative to
 * SetClearSprite: it starts the image at zero scale and passes it to a coroutine that fades, jumps
 * and scales it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Random = System.Random;

public class ChapterHeadImage : MonoBehaviour
{
    [HideInInspector]
    public string ClearImageName = "Clear";
    [HideInInspector]
    public string CollectionImageName = string.Empty;
    [HideInInspector]
    public string ClipImageName = "Clip";
    [HideInInspector]
    public string HeadBgImageName = "ButtonImage";
    [HideInInspector]
    public string CollectionBgName = "LevelButtonBg";
    [HideInInspector]
    public string CollectionTextName = "LevelButtonBg";
    /// <summary>
    /// Sprite pools searched by name; SetSprite applies the entry whose name equals the matching
    /// name field above.
    /// </summary>
    public Sprite[] CollectionCheeseImages;
    public Sprite[] ClipCheeseImages;
    public Sprite[] HeadBgCheeseImages;
    public Sprite[] CollectionBgCheeseImage;
    public Sprite[] CollectionTextCheeseImage;
    [HideInInspector]
    public string ChapterName;
    [HideInInspector]
    public int LettersCount;
    public int ChapterIndex;
    public Image ClearImage;
    public Image CollectionImage;
    public Image ClipImage;
    public Image HeadBgImage;
    public Image CollectionBgImage;
    public Image CollectionTextImage;


    /// <summary>
    /// Easing curve for the 32-unit upward jump in mapJump; its shape decides the path the badge
    /// takes over the 0.6 s.
    /// </summary>
    public AnimationCurve pingpongCurve;
    
    #region public中的方法
    public void ExcuteThemes()
    {
        SetClearSprite();
        SetCollectionSprite();
        SetClipSprite();
        SetHeadBgSprite();
        SetCollectionBgSprite();
        SetCollectionTextSprite();
    }
    public void SetText(Text text ,string name)
    {
        text.text = name;
    }

    /// <summary>
    /// Scans the whole array and applies every sprite whose name matches, so with duplicate names
    /// the last match wins. Each applied sprite resets the native size and a 0.8 scale. An empty
    /// name makes the image fully transparent, but the scan still runs. No match leaves the current
    /// sprite in place and logs nothing.
    /// </summary>
    public void SetSprite(Image image, string name, Sprite[] sprites)
    {
        if (name == string.Empty)
        {
      
            image.color = new Color32(0, 0, 0, 0);
        }
        foreach (var item in sprites)
        {
            if (item.name == name)
            {
                image.sprite = item;
                image.SetNativeSize();
                image.transform.localScale=new Vector3(0.8f,0.8f,0.8f);
                
            }
        }
    }

    /// <summary>
    /// Single-sprite variant: an empty name or a null sprite hides the image with Color.clear. A
    /// sprite with a different name is not applied; it only logs an error.
    /// </summary>
    public void SetSprite(Image image, string name, Sprite sprite)
    {
        
        if (name == string.Empty|| sprite==null)
        {
            image.color = Color.clear;
        }
        else
        {
            if (sprite.name == name)
            {
                image.sprite = sprite;
                image.SetNativeSize();
                image.transform.localScale=new Vector3(0.8f,0.8f,0.8f);
                
            }
            else
            {
                Debug.LogError("美术资源没找到："+name);
            }
        }
       
    }
    #region 设置当前章节图中的资源
    
    /// <summary>
    /// The colour set after SetSprite replaces any transparency SetSprite applied, so visibility
    /// follows CheckChapterColor alone. Each call appends the clear image to
    /// ThemesUIGamePlay.ClearImages, so calling it twice lists the same object twice.
    /// </summary>
    public void SetClearSprite()
    {
        SetSprite(ClearImage,ClearImageName,
            ThemesAssets.Inst._ThemesInfos[(int)MonoSingleton<GameData>.Instance.Themes.ThemesState].Clear);
        if (CheckChapterColor())
        {
            ClearImage.color = Color.white;
        }
        else
        {
            ClearImage.color = Color.clear;
        }

        ClearImage.GetComponent<ClearImage>().ChapterIndex = ChapterIndex;
        
        MonoSingleton<ThemesUIGamePlay>.Instance.ClearImages.Add(ClearImage.gameObject);
        
        
    }

    /// <summary>
    /// Uses the same sprite lookup as SetClearSprite, but zeroes the scale so the image can grow
    /// in, and it does not register the image in ClearImages. The final colour again comes from
    /// CheckChapterColor, replacing the transparent colour set for an empty name.
    /// </summary>
    public void ExcuteClearScale(float duration)
    {
        Sprite needSprite=ThemesAssets.Inst._ThemesInfos[(int)MonoSingleton<GameData>.Instance.Themes.ThemesState].Clear;
        if ( ClearImageName == string.Empty)
        {
      
            ClearImage.color = new Color32(0, 0, 0, 0);
        }
        if (needSprite.name == ClearImageName)
        {
            ClearImage.sprite = needSprite;
            ClearImage.SetNativeSize();
            ClearImage.transform.localScale=new Vector3(0,0,0);
                
        }

        if (CheckChapterColor())
        {
            ClearImage.color = Color.white;
        }
        else
        {
            ClearImage.color = Color.clear;
        }
        StartCoroutine(RandomDisplay(ClearImage.gameObject));

    }

    /// <summary>
    /// Keeps the colour chosen by the caller, drops its alpha to 0 and fades it back to 1 over 0.3
    /// s while mapJump runs. After 0.01 s a 0.18 s shrink towards 0.8 starts, while mapJump's 0.15
    /// s grow to 1.3 is still running.
    /// </summary>
    IEnumerator RandomDisplay(GameObject go)
    {
        Color color = go.GetComponent<Image>().color;
        go.GetComponent<Image>().color = new Color(color.r, color.g, color.b, 0);
        go.GetComponent<Image>().DOFade(1, 0.3f);
        mapJump(go);  

        yield return new WaitForSeconds(0.01f);
        go.transform.DOScale(0.8f, 0.18f).SetEase(Ease.InSine);
    }

    /// <summary>
    /// Moves the anchored position up 32 units over 0.6 s, eased by pingpongCurve, and starts the
    /// grow to 1.3.
    /// </summary>
    private void mapJump(GameObject go)
    {
        Vector3 initpos =go.GetComponent<RectTransform>().anchoredPosition;
        go.GetComponent<RectTransform>().DOAnchorPosY(initpos.y + 32f , 0.6f).SetEase(pingpongCurve);
        go.transform.DOScale(1.3f, 0.15f).SetEase(Ease.OutSine);
    }
    /// <summary>
    /// Chapters not yet completed keep their sprite but get a half-transparent black tint (alpha
    /// 127 of 255).
    /// </summary>
    public void SetCollectionSprite()
    {
        SetSprite(CollectionImage,CollectionImageName,
            CollectionCheeseImages);
        if (CheckChapterColor())
        {
            CollectionImage.color = Color.white;
        }
        else
        {
            CollectionImage.color = new Color32(0,0,0,127);
        }
    }
    public void SetClipSprite()
    {
       
        // Outside the Cheese theme the clip image keeps whatever sprite the prefab has.
        if (MonoSingleton<GameData>.Instance.Themes.ThemesState == ThemesState.Cheese)
        {
            SetSprite(ClipImage,ClipImageName,
                ClipCheeseImages);

        }
    }
    public void SetHeadBgSprite()
    {
        SetSprite(HeadBgImage,HeadBgImageName,
            HeadBgCheeseImages);
    }
    
    #region 章节图Label背景

    public void SetCollectionBgSprite()
    {

        if (MonoSingleton<GameData>.Instance.Themes.ThemesState == ThemesState.Cheese)
        {
            SetSprite(CollectionBgImage,CollectionBgName,
                CollectionBgCheeseImage);
 
        }
        // This colour is applied in every theme, even when no sprite was set above.
        if (CheckChapterColor())
        {
            CollectionBgImage.color = new Color32(177,245,26,255);
        }
        else
        {
            CollectionBgImage.color=new Color32(218,197,150,255);
        }
    }

    public void SetCollectionTextSprite()
    {
        if (MonoSingleton<GameData>.Instance.Themes.ThemesState == ThemesState.Cheese)
        {
            SetSprite(CollectionTextImage,CollectionTextName,
                CollectionTextCheeseImage);
 
        }
        
        if (CheckChapterColor())
        {
            CollectionTextImage.color=new Color32(28,161,67,255);
        }
        else
        {
            CollectionTextImage.color=new Color32(153,142,113,255);
        }
    }
    #endregion
    #endregion
    #endregion

    #region 用于为二个添加颜色
    /// <summary>
    /// True only for chapters strictly before the solved one. Example: with solved chapter 3,
    /// chapters 0 to 2 give true and chapter 3 gives false.
    /// </summary>
    public  bool CheckChapterColor()
    {
        if (ChapterIndex < MonoSingleton<GameData>.Instance.solvedLevel.ChapterIndex)
        {
            return true;
        }
        return false;
    }
    #endregion
    

}
