/*
 * Holds tutorial settings as a MonoSingleton. Four done flags are read from PlayerPrefs in
 * Initialize; the chapter, section and level index of each tutorial are serialized fields with
 * defaults. Defaults put the swipe tutorial at level 0, ExtraWords at level 1 and the butterfly at
 * level 2 of chapter 0 section 0, and the star at section 1 level 0.
 */
using UnityEngine;

/// <summary>
/// 新手引导: 四个引导所在的关卡和完成标记
/// </summary>
public class NoviceGuidance : MonoSingleton<NoviceGuidance>
{
    /// <summary>
    /// These flags are only read in this class; nothing here writes them back to PlayerPrefs.
    /// </summary>
    public bool isNG = false;
    public bool isStar = false;
    public bool isExtraWord = false;
    public bool isButterfly = false;

    /// <summary>
    /// 滑动引导(NG)的关卡
    /// </summary>
    public int NgChapterIndex = 0;
    public int NgSectionIndex = 0;
    public int NgLevelIndex = 0;

    /// <summary>
    /// ExtraWord引导的关卡
    /// </summary>
    public int EwChapterIndex = 0;
    public int EwSectionIndex = 0;
    public int EwLevelIndex = 1;

    /// <summary>
    /// 蝴蝶引导的关卡
    /// </summary>
    public int BfChapterIndex = 0;
    public int BfSectionIndex = 0;
    public int BfLevelIndex = 2;

    /// <summary>
    /// Star引导的关卡
    /// </summary>
    public int StartChapterIndex = 0;
    public int StartSectionIndex = 1;
    public int StartLevelIndex = 0;

    /// <summary>
    /// 蝴蝶引导单词的首字母位置, isVerOrHor:true 纵向单词 false 横向单词
    /// </summary>
    public int butterflyNgSeat = 0;
    /// <summary>
    /// Read together with butterflyNgSeat to decide whether that seat starts a vertical (true) or
    /// horizontal (false) word.
    /// </summary>
    public bool isVerOrHor = false;

    protected override void Initialize()
    {
        // GetInt returns 0 for a key that was never saved, and that 0 goes through
        // Common_Expand.IntToBool.
        isNG = Common_Expand.IntToBool(PlayerPrefs.GetInt("isNG", 0));
        isStar = Common_Expand.IntToBool(PlayerPrefs.GetInt("isStar", 0));
        isExtraWord = Common_Expand.IntToBool(PlayerPrefs.GetInt("isExtraWord", 0));
        isButterfly = Common_Expand.IntToBool(PlayerPrefs.GetInt("isButterfly", 0));
    }
}
