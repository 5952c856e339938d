/*
 * Builds the chapter list of the level-select page. One ChapterImage is created under this object
 * per runtime chapter. On the first render the children are stacked downward, the grid is sized to
 * fit them and it is scrolled so the solved chapter shows. The scroll offset is ScrollHeight times
 * one minus a per-chapter fraction from srValue, so it needs that layout pass and a chapter index
 * from 0 to 10. Other methods play solve and clear animations on section buttons, section names
 * and head images, which they find among the children by chapter and section index.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ChapterGrid : MonoSingleton<ChapterGrid>
{


    /// <summary>
    /// Scroll range, equal to the laid-out grid height minus heightOffset. It stays 0 until the
    /// first OnRenderObject, so scroll calls before then put the grid at y 0.
    /// </summary>
    private float ScrollHeight;
    public int Spacing = 20;
    public float widht = 776.21f;
    public bool isFirst = true;
    public bool isLock=false;
    public bool isCalc = true;
    public float startingPoint= -245.0f;
    public List<float> ChapterImageHeight=new List<float>();
    /// <summary>
    /// Holds each chapter image's height plus Spacing, in child order; SetChapterGridHeight refills
    /// it.
    /// </summary>
    private List<float> heights = new List<float>();
    /// <summary>
    /// Keys run only from 0 to 10, so SetScrollBarValue throws KeyNotFoundException for any other
    /// chapter index.
    /// </summary>
    private Dictionary<int, float> srValue = new Dictionary<int, float>();
    public bool isFlag = true;
    private float heightOffset = 1267.0f;

    protected override void Initialize()
    {
        InitChapterImage();
        InitSrValue();
    }

    private void InitSrValue()
    {
        srValue[0] = 1f;
        srValue[1] = 0.93f;
        srValue[2] = 0.82f;
        srValue[3] = 0.71f;
        srValue[4] = 0.6f;
        srValue[5] = 0.49f;
        srValue[6] = 0.38f;
        srValue[7] = 0.27f;
        srValue[8] = 0.15f;
        srValue[9] = 0.04f;
        srValue[10] = 0f;
    }

    void OnEnable()
    {
        SetScrollBarValue(isFlag);
        isLock = false;
    }

    void OnDisable()
    {
    }


    void OnRenderObject()
    {
        // Runs once, on the first render after the children exist. The height must be set before
        // ScrollHeight is read from sizeDelta, and the scroll comes last; a 3000 high grid gives
        // ScrollHeight 1733.
        if (isFirst)
        {
            SetChapterGridHeight();
            SetChapterImagePosition();
            ScrollHeight = this.GetComponent<RectTransform>().sizeDelta.y - heightOffset;
            SetScrollBarValue(isFlag);
            isFirst = false;
        }
    }

    public void CalcScrollBarValue()
    {
        // Sums every chapter height into scollbarValue, and into heightCount the heights before
        // the previous chapter. With ChapterIndex 2 and heights 420, 320 and 520, heightCount is
        // 420 and scollbarValue is 1260.
        float scollbarValue = 0.0f;
        float heightCount = 0.0f;
        for (int i = 0; i < heights.Count; i++)
        {
            int chapter = MonoSingleton<GameData>.Instance.solvedLevel.ChapterIndex - 1 < 0 ? 0 : MonoSingleton<GameData>.Instance.solvedLevel.ChapterIndex - 1; 
            if (i < chapter)
            {
                heightCount += heights[i];
            }
            scollbarValue += heights[i];
        }
        if (MonoSingleton<GameData>.Instance.solvedLevel.ChapterIndex == 0)
        {
            heightCount = 0.0f;
        }
    }

    /// <summary>
    /// Sets y = ScrollHeight × (1 − srValue[k]): with ScrollHeight 1733 and k 2 (0.82), y is about
    /// 311.9; k 0 gives 0 and k 10 gives 1733.
    /// </summary>
    public void SetScrollBarValue(bool isFlag)
    {
        if (isFlag)
        {
            this.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, ScrollHeight * (1.0f - srValue[MonoSingleton<GameData>.Instance.solvedLevel.ChapterIndex]));
        }
        else
        {
            // Targets the previous chapter, clamped at 0, then sets the field back to true so the
            // next OnEnable returns to the current chapter.
            int chapter = MonoSingleton<GameData>.Instance.solvedLevel.ChapterIndex - 1 < 0 ? 0 : MonoSingleton<GameData>.Instance.solvedLevel.ChapterIndex - 1;
            this.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, ScrollHeight * (1.0f - srValue[chapter]));
            this.isFlag = true;
        }
    }

    /// <summary>
    /// Stacks the images downward from startingPoint in child order. Heights 400 and 300 with
    /// Spacing 20 give y -245 and -665.
    /// </summary>
    private void SetChapterImagePosition()
    {
        float height = 0.0f;
        foreach (ChapterImage ci in this.GetComponentsInChildren<ChapterImage>())
        {

            float _Y = startingPoint - height;
            height += ci.GetComponent<RectTransform>().sizeDelta.y + Spacing;
            ci.GetComponent<RectTransform>().anchoredPosition = new Vector3(0, _Y, 0);
        }
    }

    /// <summary>
    /// Places the i-th ClearImage beside the i-th ChapterImage at x -245, starting at y -134. It
    /// needs at least as many ClearImage children as ChapterImage children, or the index throws.
    /// </summary>
    private void SetChapterClearImagePosition()
    {
        float offset = -134.0f;
        for (int i = 0; i < this.transform.GetComponentsInChildren<ChapterImage>().Length; i++)
        {
            ChapterImage ci = this.transform.GetComponentsInChildren<ChapterImage>()[i];
            ClearImage clearImage = this.transform.GetComponentsInChildren<ClearImage>()[i];
            clearImage.GetComponent<RectTransform>().anchoredPosition = new Vector3(-245, offset, 0);
            offset -= ci.GetComponent<RectTransform>().sizeDelta.y + Spacing;
        }
    }

    /// <summary>
    /// Height is the sum of the image heights plus Spacing between neighbours: heights 400 and 300
    /// give 720. With no images it comes out as -Spacing.
    /// </summary>
    private void SetChapterGridHeight()
    {
        heights.Clear();
        ChapterImage[] ciList = this.GetComponentsInChildren<ChapterImage>();
        float height = 0.0f;
        foreach (ChapterImage ci in ciList)
        {
            height += ci.GetComponent<RectTransform>().sizeDelta.y;
            height += Spacing;
            
            heights.Add(ci.GetComponent<RectTransform>().sizeDelta.y + Spacing);
        }
        height -= Spacing;
        
        this.transform.GetComponent<RectTransform>().sizeDelta = new Vector2(785.0f, height);
    }
    
    /// <summary>
    /// Child order follows runtimeChapters, and the layout and lookup methods rely on that order.
    /// </summary>
    private void InitChapterImage()
    {
        GameObject go = (ResourceManager.LoadObject("Prefab", "ChapterImage") as GameObject);
        foreach (RuntimeChapterDomain RCD in MonoSingleton<GameData>.Instance.runtimeChapters)
        {
            // These values are written to the loaded prefab before each Instantiate, so each clone
            // is made with this chapter's data.
            go.GetComponent<ChapterImage>().ChapterIndex = RCD.chapter.ChapterIndex;
            go.GetComponent<ChapterImage>().ChapterName = RCD.chapter.ChapterName;
            go.GetComponent<ChapterImage>().LettersCount = RCD.chapter.letterCount;
            GameObject _go=GameObject.Instantiate(go);
            _go.transform.SetParent(this.transform);
            _go.transform.localScale = Vector3.one;
        }
    }

    /// <summary>
    /// Acts only when isLevelMax is set. In the first case the previous section is in the same
    /// chapter: solvedLevel chapter 2, section 4 marks section 3 solved and plays the not-solved
    /// animation on section 4. In the second case the previous section is the last one of the
    /// previous chapter.
    /// </summary>
    public void ExcuteSectionButtonAni()
    {
        /**第三关解决之后，请求到第四关时，需要设置第三关的状态为已解决,第四关如果回来解决则还原为未解决*/

        //1.设置上一关False<第三关>  2.设置当前关Ture<第四关>

        /***************获取上一关跟当前关Index*************/
        int sectionIndex = -1;
        int chapterIndex = -1;

        if (CreateGameLevel.Instance.isLevelMax && !(CreateGameLevel.Instance.isSectionMax))
        {
            chapterIndex = MonoSingleton<GameData>.Instance.solvedLevel.ChapterIndex;
            sectionIndex = MonoSingleton<GameData>.Instance.solvedLevel.SectionIndex - 1;

            SectionButton sb = GetSectionButton(chapterIndex, sectionIndex);

            if (sb != null)
            {
                sb.ExcuteSolved(State.solved, 3f);
            }
            
            SectionButton sbNext = GetSectionButton(chapterIndex,MonoSingleton<GameData>.Instance.solvedLevel.SectionIndex);
            if (sbNext!=null) {
                sbNext.ExcuteNoSolved(State.solved, 3f);
            }

            SectionName sn=GetSectionName(MonoSingleton<GameData>.Instance.solvedLevel.ChapterIndex,MonoSingleton<GameData>.Instance.solvedLevel.SectionIndex);
            if (sn != null) {
                sn.ExcuteColor(3f);
            }
            
        }
        else if (CreateGameLevel.Instance.isLevelMax && CreateGameLevel.Instance.isSectionMax)
        {
            chapterIndex = MonoSingleton<GameData>.Instance.solvedLevel.ChapterIndex - 1 < 0 ? 0 : MonoSingleton<GameData>.Instance.solvedLevel.ChapterIndex - 1;
            // Here runtimeChapters is indexed by list position, while GetSectionButton matches
            // ChapterImage.ChapterIndex, so the two numberings must agree.
            sectionIndex = MonoSingleton<GameData>.Instance.runtimeChapters[chapterIndex].sections.Count - 1;

            SectionButton sb = GetSectionButton(chapterIndex, sectionIndex);

            if (sb != null)
            {
                sb.ExcuteSolved(State.solved, 3f);
            }

            SectionButton sbNext = GetSectionButton(MonoSingleton<GameData>.Instance.solvedLevel.ChapterIndex, MonoSingleton<GameData>.Instance.solvedLevel.SectionIndex);
            if (sbNext != null)
            {
                sbNext.ExcuteNoSolved(State.solved, 3f);
            }
            // Unlike GetSectionName, GetSecName does not skip a chapter whose image has isFirst
            // set.
            SectionName sn = GetSecName(MonoSingleton<GameData>.Instance.solvedLevel.ChapterIndex, MonoSingleton<GameData>.Instance.solvedLevel.SectionIndex);
            if (sn != null) {
                sn.ExcuteColor(3f);
            }
        }
    }

    /// <summary>
    /// 章节完成ClearImage动画
    /// </summary>
    public void ClearImageAni()
    {
        // This index is not clamped. With ChapterIndex 0 it is -1, and nothing plays unless a
        // chapter image carries index -1.
        int chapterIndex = MonoSingleton<GameData>.Instance.solvedLevel.ChapterIndex-1;

        ChapterHeadImage chapterHeadImage = GetChapterHeadImage(chapterIndex);
        if (chapterHeadImage!=null)
        {
            chapterHeadImage.ClearImageName = "Clear";
            chapterHeadImage.ExcuteClearScale(1f);
        }
    }


    /// <summary>
    /// Searches only the first chapter image with a matching index, then stops. A null result means
    /// that chapter is missing or has no button with that section index.
    /// </summary>
    private SectionButton GetSectionButton(int chapterIndex,int sectionIndex)
    {
        SectionButton sb = null;
        foreach(ChapterImage ci in this.GetComponentsInChildren<ChapterImage>())
        {
            if (ci.ChapterIndex == chapterIndex)
            {
                foreach(SectionButton _sb in ci.GetComponentsInChildren<SectionButton>())
                {
                    if(_sb.SectionIndex==sectionIndex)
                    {
                        sb = _sb;
                        break;
                    }
                }
                break;
            }
        }
        return sb;
    }

    /// <summary>
    /// Returns null when the matched chapter image has isFirst set. Otherwise it searches every
    /// SectionName in the grid, not just that chapter's, and matches both indices.
    /// </summary>
    private SectionName GetSectionName(int chapterIndex,int sectionIndex)
    {
        SectionName sn = null;
        foreach (ChapterImage ci in this.GetComponentsInChildren<ChapterImage>())
        {
            if (ci.ChapterIndex == chapterIndex)
            {
                if (ci.isFirst)
                {
                    break;
                }
                foreach(SectionName _sn in this.GetComponentsInChildren<SectionName>())
                {
                    if(_sn.SectionIndex==sectionIndex&&_sn.ChapterIndex==chapterIndex)
                    {
                        sn = _sn;
                        break;
                    }
                }
                break;
            }
        }
        return sn;
    }

    private SectionName GetSecName(int chapterIndex, int sectionIndex)
    {
        SectionName sn = null;

        foreach (SectionName _sn in this.GetComponentsInChildren<SectionName>())
        {
            if (_sn.SectionIndex == sectionIndex && _sn.ChapterIndex == chapterIndex)
            {
                sn = _sn;
                break;
            }
        }

        return sn;
    }

    private ChapterHeadImage GetChapterHeadImage(int chapterIndex)
    {
        ChapterHeadImage chapterHeadImage = null;
        foreach (ChapterImage ci in this.GetComponentsInChildren<ChapterImage>())
        {
            if (ci.ChapterIndex == chapterIndex)
            {
                chapterHeadImage = ci.GetComponentInChildren<ChapterHeadImage>();
                break;
            }
        }
        return chapterHeadImage;
    }

    /// <summary>
    /// Appends one ClearImage per chapter at native size. It is opaque white for chapters up to
    /// solvedLevel.ChapterIndex and fully transparent for later ones.
    /// </summary>
    private void InitChapterClearImage()
    {
        GameObject clearGo = (ResourceManager.LoadObject("Prefab", "ClearImage") as GameObject);
        foreach(RuntimeChapterDomain RCD in MonoSingleton<GameData>.Instance.runtimeChapters)
        {
            GameObject clearImage = GameObject.Instantiate(clearGo);
            clearImage.transform.SetParent(this.transform);
            clearImage.transform.localScale = Vector3.one;
            clearImage.GetComponent<Image>().SetNativeSize();
            clearImage.transform.SetAsLastSibling();

            if (RCD.chapter.ChapterIndex <=MonoSingleton<GameData>.Instance.solvedLevel.ChapterIndex)
            {
                clearImage.GetComponent<Image>().color = Color.white;
            }
            else
            {
                clearImage.GetComponent<Image>().color = Color.clear;
            }
        }
    }

}
