/*
 * Builds one chapter panel in a vertical list of chapters. In Awake it finds the chapter's data in
 * GameData, sizes the panel from its section count, records that height in ChapterGrid, then
 * creates the header and one section button per section. On its first render it adds the chapter
 * title, the section-name labels and the reward label as siblings under the parent. Those labels
 * are positioned by summing the heights of earlier chapters, read back from ChapterGrid. Each
 * section's progress state comes from comparing chapter and section indices with
 * GameData.solvedLevel, and that state drives both the button mode and the label colour.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using Object = System.Object;

public class ChapterImage : MonoBehaviour
{
    /// <summary>
    /// Float copy of the section count, set in SetSectionCount and used in the layout maths and as
    /// a loop bound.
    /// </summary>
    private float SectionCount = 0;
    /// <summary>
    /// Vertical gap after each section slot; with SectionHeight, each slot advances 120 units.
    /// </summary>
    private float spacing=20f;
 
    private float ChapterHeadHeight = 150;

    private float SectionHeight = 100f;
    private Chapter chapter;
    public int ChapterIndex;
    public int LettersCount;
    
    [HideInInspector]
    public bool isFirst = true;
    public string ChapterName=string.Empty;
    private List<string> sectionNames=new List<string>();
    /// <summary>
    /// Top of the first section slot before the header height is subtracted; together with
    /// ChapterHeadHeight the first slot sits at -200.
    /// </summary>
    private float InitTop = -50;
    /// <summary>
    /// Lift of the chapter title above the header position, used in InitChapterTextContent.
    /// </summary>
    private float offsetY = 20f;
    /// <summary>
    /// Extra panel height below the last section, added in SetChapterImageHeight.
    /// </summary>
    private float offsetHeight = 50f;
    #region 生命周期函数

    /// <summary>
    /// Order matters. The chapter must be found before SetSectionCount reads its sections, and the
    /// count must be set before the height and the button layout use it. SetChapterImageHeight
    /// appends to ChapterGrid.ChapterImageHeight, which later chapters index by their own
    /// ChapterIndex.
    /// </summary>
    public void Awake()
    {
        InitChapter();
        SetSectionCount();
        SetChapterImageHeight();
        InitImageContent();
    }

    void OnRenderObject()
    {
        // Runs the text setup once, on the first render, guarded by isFirst. These methods read
        // ChapterImageHeight entries 0 to ChapterIndex-1, so every earlier chapter must have added
        // its height by then. InitSectionButton must also have filled sectionNames.
        if (isFirst)
        {
            InitChapterTextContent();
            InitSectionTextContent();
            InitCollectionTextContent();
            isFirst = false;
        }
    }
    #endregion
    
    
    #region 设置文字信息
    /// <summary>
    /// Places the reward label under the parent. It starts at (289.3, -171) and moves down by each
    /// earlier chapter's height plus the grid spacing. Example: chapter 1, after a 560-high chapter
    /// 0 with spacing s, gets y = -171 - 560 - s. Completed chapters get a yellow label, all others
    /// a beige one.
    /// </summary>
    public void InitCollectionTextContent()
    {
        float x = 289.3f;
        float y = -171;
        for (int i = 0; i < ChapterIndex; i++)
        {
            y -= MonoSingleton<ChapterGrid>.Instance.ChapterImageHeight[i];
            y -= MonoSingleton<ChapterGrid>.Instance.Spacing;
        }
        GameObject go = ((GameObject)Instantiate(ResourceManager.LoadObject("Prefab","CollectionText")));
        go.transform.SetParent(transform.parent);
        go.transform.localScale= Vector3.one;
        go.GetComponent<RectTransform>().anchoredPosition=new Vector2(x,y);
        go.GetComponent<Text>().text = "Reward";
        go.GetComponent<CollectionText>().CharpterIndex = ChapterIndex;
        if (ChapterIndex < MonoSingleton<GameData>.Instance.solvedLevel.ChapterIndex)
        {
           
            go.GetComponent<Text>().color=new Color32(251,254,32,255);
          
        }
        else
        {
            go.GetComponent<Text>().color=new Color32(215,200,161,255);
            
        }
    }
    /// <summary>
    /// Section-name labels live under the parent, not under this panel. Their y therefore adds the
    /// cumulative offset of earlier chapters to the same slot layout InitSectionButton uses.
    /// Example for chapter 0: the first label sits at -50 - 150 = -200 and the second at -320.
    /// </summary>
    public void InitSectionTextContent()
    {
        List<float> SectionNameTops=new List<float>();
        float top = InitTop;
        for (int i = 0; i < ChapterIndex; i++)
        {
            top -= MonoSingleton<ChapterGrid>.Instance.ChapterImageHeight[i];
            top -= MonoSingleton<ChapterGrid>.Instance.Spacing;
        }

       
        top -= ChapterHeadHeight;
        for (int i = 0; i < SectionCount; i++)
        {
            SectionNameTops.Add(top);
            top -= SectionHeight;
            top -= spacing;
        }

        
        for (int i = 0; i < SectionCount; i++)
        {
            GameObject go = ((GameObject) ResourceManager.LoadObject("Prefab", "SectionName"));
            GameObject sectionNameObj = MonoBehaviour.Instantiate(go);
            sectionNameObj.GetComponent<SectionName>().ChapterIndex = ChapterIndex;
            sectionNameObj.GetComponent<SectionName>().SectionIndex = i;
            sectionNameObj.transform.SetParent(transform.parent);
            sectionNameObj.transform.localScale = Vector3.one;
        
            // The state-based call marks locked sections red, but the index-based call below
            // assigns or tweens a colour in every branch, so that later call decides what is
            // shown.
            State state = GetNoSolvedState(ChapterIndex, i);
            SetSectionNameColor(state, sectionNameObj);
            sectionNameObj.GetComponent<Text>().raycastTarget = false;
        
            sectionNameObj.GetComponent<RectTransform>().anchoredPosition = new Vector2(0,SectionNameTops[i]);
            // Reads the names that InitSectionButton collected, in the same index order.
            sectionNameObj.GetComponent<Text>().text = sectionNames[i];
        
            SetSectionNameColor(i,sectionNameObj,3f);
        }
       
    }
    /// <summary>
    /// Sections already done are green and sections not yet reached are grey. The current section
    /// is grey when CreateGameLevel reports isSectionMax. Otherwise it turns green at once, or,
    /// when isLevelMax is set, fades to green over delayTimer seconds.
    /// </summary>
    private void SetSectionNameColor(int index, GameObject sectionNameObj,float delayTimer)
    {
        
        if (ChapterIndex < MonoSingleton<GameData>.Instance.solvedLevel.ChapterIndex)
        {
            sectionNameObj.GetComponent<Text>().color=new Color32(28,161,67,255);
        }
        else if (ChapterIndex == MonoSingleton<GameData>.Instance.solvedLevel.ChapterIndex)
        {
            if (index < MonoSingleton<GameData>.Instance.solvedLevel.SectionIndex)
            {
                sectionNameObj.GetComponent<Text>().color=new Color32(28,161,67,255);
            }
            else if (index == MonoSingleton<GameData>.Instance.solvedLevel.SectionIndex)
            {
                if (!CreateGameLevel.Instance.isSectionMax)
                {
                    if (CreateGameLevel.Instance.isLevelMax)
                    {
                        sectionNameObj.GetComponent<Text>().DOColor(new Color32(28, 161, 67, 255), delayTimer);
                    }
                    else
                    {
                        sectionNameObj.GetComponent<Text>().color = new Color32(28, 161, 67, 255);
                    }
                }
                else
                {
                    sectionNameObj.GetComponent<Text>().color = new Color32(153,144,121,255);
                }
            }
            else
            {
                sectionNameObj.GetComponent<Text>().color = new Color32(153,144,121,255);
            }
        }
        else
        {
            sectionNameObj.GetComponent<Text>().color = new Color32(153,144,121,255);
        }
    }

    /// <summary>
    /// Only the locked state changes the colour; other states keep the prefab's colour.
    /// </summary>
    private void SetSectionNameColor(State state, GameObject go)
    {
        if (state == State.notInit)
        {
            go.GetComponent<Text>().color = Color.red;
        }
    }
    #endregion

    #region 初始化Chapter类中的数据
    /// <summary>
    /// Takes the first runtime chapter whose index matches. If none matches, chapter stays null and
    /// SetSectionCount throws when it reads Sections.
    /// </summary>
    public  void InitChapter()
    {
        foreach (var item in MonoSingleton<GameData>.Instance.runtimeChapters)
        {
            if (ChapterIndex == item.chapter.ChapterIndex)
            {
                chapter = item.chapter;

                break;
            }
        }
    }

    public void InitImageContent()
    {
        InitChapterHead();
        InitSectionButton();
    }
    #endregion
    #region 初始化章的文字内容
    /// <summary>
    /// InitChapterHead places the header at (0,0), so the title lands offsetY (20) above this
    /// panel's own anchored y, in the parent's space like the other labels.
    /// </summary>
    public void InitChapterTextContent()
    {
        GameObject go = ((GameObject)Instantiate(ResourceManager.LoadObject("Prefab","ChapterNameText")));
        go.transform.SetParent(transform.parent);
        go.transform.localScale= Vector3.one;
        ChapterHeadImage chapterHeadImage =GetComponentInChildren<ChapterHeadImage>();
       
        float y = GetComponent<RectTransform>().anchoredPosition.y + chapterHeadImage.GetComponent<RectTransform>().anchoredPosition.y + offsetY;
        go.GetComponent<RectTransform>().anchoredPosition=new Vector2(0,y);
        go.GetComponent<Text>().text =
            String.Format("{0}",ChapterName);
        
        go.transform.Find("LettersText").GetComponent<Text>().text =
            String.Format("{0} {1}",LettersCount,"Letters");

    }
    #endregion

    #region 初始化ImageContent
    private void  InitSectionButton()
    {
        //计算每个button的top值
        List<float> tops = new List<float>();

        // Buttons are children of this panel, so their tops are local: the first at -200, then
        // every 120 units down (-320, -440 ...), without the earlier-chapter offset the labels
        // need.
        float top = InitTop;
        
        top -= ChapterHeadHeight;

        for (int i=0; i<SectionCount;i++)
        {
            tops.Add(top);
            top -= SectionHeight;
            top -= spacing;

        }
      
        //实例化对象Button
        GameObject buttonPrefab = (GameObject) ResourceManager.LoadObject("Prefab","SectionButton");

        // Each button receives its section and chapter data before its state and theme are
        // applied; the section name is also stored for the labels.
        for (int i = 0; i < chapter.Sections.Count; i++)
        {
            GameObject buttonObj = Instantiate(buttonPrefab);
            buttonObj.transform.SetParent(this.transform);
            buttonObj.transform.localScale = Vector3.one;
          
            //1.设置button的属性
            SectionButton sectionButton = buttonObj.GetComponent<SectionButton>();
            sectionButton.SectionCount = chapter.Sections.Count;
            sectionButton.SectionName = chapter.Sections[i];
            sectionButton.SectionIndex = i;
            sectionButton.ChapterIndex = ChapterIndex;
            sectionButton.ChapterName = ChapterName;
            sectionButton.LettersCount = LettersCount;
            sectionButton.solvedImageName = "ButtonImage";
           
            //2.调整button的top值
            sectionButton.GetComponent<RectTransform>().anchoredPosition = new Vector2(0,tops[i]);
            //3.根据解锁和关卡信息设置button的样式。Lock，noSolved，solved
            State state = GetNoSolvedState(ChapterIndex, i);
            SetSectionImage(state,sectionButton);

            sectionButton.ExcuteThemes();

            sectionNames.Add(chapter.Sections[i]);
        }
        
    }
    /// <summary>
    /// Earlier chapters, and earlier sections of the solved chapter, are solved. The exact solved
    /// position is notSolved, and anything later is notInit. Example with solvedLevel (1,2): (0,5)
    /// and (1,1) are solved, (1,2) is notSolved, and (1,3) and (2,0) are notInit.
    /// </summary>
    private State GetNoSolvedState(int ChapterIndex, int SectionIndex)
    {
        State state=State.notInit;
        if (ChapterIndex < MonoSingleton<GameData>.Instance.solvedLevel.ChapterIndex)
        {
            state = State.solved;
            return state;
        }

        if (ChapterIndex == MonoSingleton<GameData>.Instance.solvedLevel.ChapterIndex)
        {
            if (SectionIndex < MonoSingleton<GameData>.Instance.solvedLevel.SectionIndex)
            {
                state = State.solved;
                return state;

            }
            else if (SectionIndex == MonoSingleton<GameData>.Instance.solvedLevel.SectionIndex)
            {
                state = State.notSolved;
                return state;
            }
        }
        return state;
    }

    /// <summary>
    /// 根据解锁和关卡信息设置button的样式
    /// Lock,NoSolved,Solved
    /// </summary>
    private  void SetSectionImage(State state, SectionButton sectionButton)
    {
        // notInit disables the Button, unless Test.IsTest is set; in that case it re-enables the
        // Button and wires the click handler. The other states wire OnButtonClick, adding one
        // listener per call. ImageName is set before ExcuteThemes so the right sprite is looked
        // up.
        Picture image =sectionButton.transform.Find("SectionImage").GetComponent<Picture>();
        if (state == State.notInit)
        {
            image.ImageName = "Lock";
            sectionButton.GetComponent<SectionButton>().Mode = "Lock";
            sectionButton.GetComponent<Button>().enabled = false;
            if (MonoSingleton<Test>.Instance.IsTest)
            {
                sectionButton.GetComponent<Button>().enabled = true;
                sectionButton.GetComponent<Button>().onClick.AddListener(sectionButton.GetComponent<SectionButton>().OnButtonClick);
            }
            
        }
        else if( state==State.notSolved)
        {
            image.ImageName = "NoSolved";
            sectionButton.GetComponent<Button>().onClick.AddListener(sectionButton.GetComponent<SectionButton>().OnButtonClick);
            sectionButton.GetComponent<SectionButton>().Mode = "NoSolved";

        }
        else
        {
            image.ImageName = "Solved";
            sectionButton.GetComponent<Button>().onClick.AddListener(sectionButton.GetComponent<SectionButton>().OnButtonClick);
            sectionButton.GetComponent<SectionButton>().Mode = "Solved";

        }
        image.ExcuteThemes();
    }

    /// <summary>
    /// Creates the header as a child at (0,0), fills in its sprite names and chapter data, then
    /// calls ExcuteThemes, which needs all of these set. ClearImageName stays empty for chapters
    /// not yet completed.
    /// </summary>
    public void InitChapterHead()
    {
        GameObject ChapterHeadImageObj =
            ((GameObject) Instantiate(ResourceManager.LoadObject("Prefab", "ChapterHeadImage")));
        ChapterHeadImageObj.transform.SetParent(transform);
        ChapterHeadImageObj.transform.localScale = Vector3.one;
        ChapterHeadImage chapterHeadImage = ChapterHeadImageObj.GetComponent<ChapterHeadImage>();
        if (ChapterIndex < MonoSingleton<GameData>.Instance.solvedLevel.ChapterIndex)
        {
            chapterHeadImage.ClearImageName = "Clear";
        }
        else
        {
            chapterHeadImage.ClearImageName = string.Empty;
        }

        chapterHeadImage.ClipImageName = "Clip";
        chapterHeadImage.HeadBgImageName = "ButtonImage";
        chapterHeadImage.CollectionBgName = "LevelButtonBg";
        chapterHeadImage.CollectionTextName = "LevelButtonBg";

        chapterHeadImage.ChapterIndex = ChapterIndex;
        chapterHeadImage.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, 0);
        chapterHeadImage.CollectionImageName = chapter.CollectionImageName;
        chapterHeadImage.ChapterName = chapter.ChapterName;
        chapterHeadImage.LettersCount = chapter.letterCount;
        chapterHeadImage.ExcuteThemes();
    }

    private void SetChapterImageHeight()
    {
        // Example: 3 sections give 150 + 300 + 60 + 50 = 560, and the shadow is then placed at
        // -560/2 + 20 = -260. The width is fixed at 695.
        var ChapterImageHeight=ChapterHeadHeight + SectionHeight * SectionCount+spacing*SectionCount+offsetHeight;
        GetComponent<RectTransform>().sizeDelta = new Vector3(695, ChapterImageHeight);
        transform.Find("ShadowImage").GetComponent<RectTransform>().anchoredPosition = new Vector2(0,-ChapterImageHeight/2+20);
        // A list entry's index is the order in which chapters call this, and the offset loops
        // treat that index as the chapter index.
        MonoSingleton<ChapterGrid>.Instance.ChapterImageHeight.Add(ChapterImageHeight);
    }

    public void SetSectionCount()
    {
        SectionCount = chapter.Sections.Count;
    }


    #endregion





}
