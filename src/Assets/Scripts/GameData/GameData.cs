/*
 * Keeps player progress and settings in one shared instance, most of it saved in PlayerPrefs and
 * read back in Initialize. Initialize must run before Start, because Start's InitLevelData indexes
 * runtimeChapters and solvedLevel, which are built there. Level content is loaded from Resources
 * into chapter, section and level lists. The furthest solved position and the position being
 * played are tracked separately, and SetCurrentLv moves the latter. The spin cooldown, timed coin
 * doubling and the five-level event are worked out on each read from stored UTC seconds or
 * DateTime values. A word dictionary groups solved words by upper-case first letter, is rebuilt
 * lazily from past levels or from a saved '|' string, and drives word-count gift thresholds.
 */
using DG.Tweening;
using System;
using System.Collections.Generic;
using ExtraMethod;
using System.Linq;
using System.Text;
using UnityEngine;
public class GameData : MonoSingleton<GameData>
{
    private const string COIN_KEY = "Coin";
    [HideInInspector]
    public int bufferflyCoin = 5;
    [HideInInspector]
    public int SectionMaxCoin = 25;
    /// <summary>
    /// Raised by AddGold with the amount that was added, not with the new balance.
    /// </summary>
    public static Action<int> onGoldChange;
    public Dictionary<string, WordBank> WordBanks;
    [HideInInspector]
    public ExtraWord ExtraWord;
    [HideInInspector]
    public Themes Themes;
    [HideInInspector]
    public SolvedLevel solvedLevel;
    /// <summary>
    /// Position being played. SetCurrentLv and InitLevelData set these together with the names and
    /// counts below, while solvedLevel holds the furthest solved position.
    /// </summary>
    public int ChapterIndex;
    public string ChapterName;
    public int SectionIndex;
    public string SectionName;
    public int LevelIndex;
    public string LevelName;

    public int SectionCount;
    public int LettersCount;
    [HideInInspector]
    public bool IsNewPlay = true;
    [HideInInspector]
    public bool isNotification = true;
    [HideInInspector]
    public bool isAdsRemove = false;
    [HideInInspector]
    public int year;
    [HideInInspector]
    public int month;
    [HideInInspector]
    public int day;
    [HideInInspector]
    public int runningDays = 0;
    [HideInInspector]
    public static bool isAdsCalled = false;
    /// <summary>
    /// Filled by LoadRuntimeChapterDatas in the order Resources.LoadAll returns chapters.
    /// ChapterIndex and SectionIndex index straight into it and into each chapter's sections.
    /// </summary>
    public List<RuntimeChapterDomain> runtimeChapters = new List<RuntimeChapterDomain>();

    public int statusDisposablePurchased = 0;
    
    #region 资源预加载
    void LoadRuntimeChapterDatas()
    {
        // Cleared first, so a repeated load replaces the lists instead of appending to them.
        runtimeChapters.Clear();
        var chapters = Resources.LoadAll<Chapter>("Chapters");
        var chapters_header = "Map/Chapter";
        var sectionName = "Section";
        for (int i = 0; i < chapters.Length; i++)
        {
            Chapter chapter = chapters[i];

            RuntimeChapterDomain runtimeChapter = new RuntimeChapterDomain();

            runtimeChapter.chapter = chapter;
            runtimeChapters.Add(runtimeChapter);

            // Folder numbers are one-based and zero-padded while loop indices are zero-based, so
            // chapter i = 0 and section j = 2 give "Map/Chapter001/Section003". A chapter's levels
            // come from the folder that matches its position in the loaded array, not from its
            // name.
            var chapterPath = chapters_header + (i + 1).ToString("000") + "/";
            for (int j = 0; j < chapter.Sections.Count; j++)
            {

                string section = chapter.Sections[j];

                RuntimeSectionDomain runtimeSection = new RuntimeSectionDomain();

                runtimeSection.sectionName = section;

                runtimeChapter.sections.Add(runtimeSection);

                var sectionPath = chapterPath + sectionName + (j + 1).ToString("000");

                // Levels come back in whatever order Resources.LoadAll gives. LevelIndex later
                // addresses this list by position.
                GameLevel[] lvs = Resources.LoadAll<GameLevel>(sectionPath);

                runtimeSection.lvs.AddRange(lvs);
            }
        }

    }
    #endregion

    #region 初始化
    protected override void Initialize()
    {
        Debug.Log("初始化");
        // Runs first so the chapter lists exist before anything reads runtimeChapters.
        LoadRuntimeChapterDatas();
        //加载词库
        WordBanks = new Dictionary<string, WordBank>();
        UnityEngine.Object[] wordBanks = ResourceManager.LoadAll("WordBank");
        WordBank[] words = new WordBank[wordBanks.Length];
        for (int i = 0; i != wordBanks.Length; i++)
        {
            words[i] = wordBanks[i] as WordBank;
            // Keys are upper-cased asset names, so lookups must upper-case too. Two assets whose
            // names differ only by case share one key, and the later one wins.
            WordBanks[words[i].name.ToUpper()] = words[i];
        }

        // In test mode the saved counters are zeroed here, and the block below then overrides the
        // in-memory values with fixed test numbers.
        if (MonoSingleton<Test>.Instance.IsTest == true)
        {
            PlayerPrefs.SetInt("ExtraWordsTotalCount", 0);
            PlayerPrefs.SetInt("ExtraWordCount", 0);
            PlayerPrefs.SetInt("RewardCount", 0);
        }
        int ExtraWordTotalCount = PlayerPrefs.GetInt("ExtraWordsTotalCount", 0);
        int ExtraWordCount = PlayerPrefs.GetInt("ExtraWordCount", 0);
        int RewardCount = PlayerPrefs.GetInt("RewardCount", 0);
        ExtraWord = new ExtraWord();
        ExtraWord.ExtraWordTotalCount = ExtraWordTotalCount;
        ExtraWord.ExtraWordCount = ExtraWordCount;
        ExtraWord.RewardCount = RewardCount;
        if (MonoSingleton<Test>.Instance.IsTest == true)
        {
            ExtraWord.ExtraWordTotalCount = 62;
            ExtraWord.ExtraWordCount = 62;
            ExtraWord.RewardCount = 0;
        }

        string themesStateName = PlayerPrefs.GetString("ThemesState", "Cheese");
        Themes = new Themes();
        // The saved name must be a member of ThemesState, or Enum.Parse throws.
        Themes.ThemesState = (ThemesState)Enum.Parse(typeof(ThemesState), themesStateName);
        // Each value falls back to the first chapter, section and level when no progress has been
        // saved.
        int solvedChapterIndex = PlayerPrefs.GetInt("SolvedChapterIndex", 0);
        string chapterName = PlayerPrefs.GetString("SolvedChapterName", "Newcomer");
        int solvedSectionIndex = PlayerPrefs.GetInt("SolvedSectionIndex", 0);
        string sectionName = PlayerPrefs.GetString("SolvedSectionName", "Flour");
        int solvedLevelIndex = PlayerPrefs.GetInt("SolvedLevelIndex", 0);
        string lvName = PlayerPrefs.GetString("SolvedLevelName", "Level001");

        solvedLevel = new SolvedLevel();
        solvedLevel.ChapterIndex = solvedChapterIndex;
        solvedLevel.ChpaterName = chapterName;
        solvedLevel.SectionIndex = solvedSectionIndex;
        solvedLevel.SectionName = sectionName;
        solvedLevel.LevelIndex = solvedLevelIndex;
        solvedLevel.LevelName = lvName;

        // Flags are stored as 0/1 ints. IsNewPlay and isNotification default to on when nothing is
        // saved.
        isAdsRemove = PlayerPrefs.GetInt("DeleteAds", 0).IntToBool();
        IsNewPlay = PlayerPrefs.GetInt("IsNewPlay", 1).IntToBool();
        isNotification = PlayerPrefs.GetInt("isNotification", 1).IntToBool();
        // The daily date stays 0/0/0 until something saves it, which makes isShowDaily return
        // true.
        year = PlayerPrefs.GetInt("year", 0);
        month = PlayerPrefs.GetInt("month", 0);
        day = PlayerPrefs.GetInt("day", 0);
        runningDays = PlayerPrefs.GetInt("runningDays", 0);
    }
    #endregion
    #region 恢复存档
    /// <summary>
    /// One-way: marks the guide as done both in memory and in PlayerPrefs.
    /// </summary>
    public void FinishGuid()
    {
        IsNewPlay = false;
        PlayerPrefs.SetInt("IsNewPlay", 0);
    }
    #endregion
    #region 移除广告
    public void RemoveAds()
    {
        PlayerPrefs.SetInt("DeleteAds", 1);
        isAdsRemove = true;
    }
    #endregion

    #region 银币相关
    /// <summary>
    /// Reads the stored balance, or SDKInfo's starting gold when none is saved, adds value and
    /// saves the sum. Listeners receive value, not newValue.
    /// </summary>
    public void AddGold(int value)
    {
        int oldValue = GetGoldValue();
        int newValue = oldValue + value;
        PlayerPrefs.SetInt(COIN_KEY, newValue);
        if (onGoldChange != null)
        {
            onGoldChange(value);
        }

    }
    public int GetGoldValue()
    {
        // Until the first AddGold writes the key, the balance reads as SDKInfo.Inst.StartGold.
        int coin = PlayerPrefs.GetInt(COIN_KEY, SDKInfo.Inst.StartGold);
        return coin;
    }
    #endregion
    #region 解决关卡
    /// <summary>
    /// Indices and names are saved by separate calls. Each writes PlayerPrefs and the in-memory
    /// solvedLevel together so the two stay equal.
    /// </summary>
    public void SetSovledLv(int chapterIndex, int sectionIndex, int lvIndex)
    {
        PlayerPrefs.SetInt("SolvedChapterIndex", chapterIndex);
        PlayerPrefs.SetInt("SolvedSectionIndex", sectionIndex);
        PlayerPrefs.SetInt("SolvedLevelIndex", lvIndex);
        solvedLevel.ChapterIndex = chapterIndex;
        solvedLevel.SectionIndex = sectionIndex;
        solvedLevel.LevelIndex = lvIndex;
    }
    public void SetSovledChapterAndSectionName(string chapterName, string sectionName)
    {
        PlayerPrefs.SetString("SolvedChapterName", chapterName);
        PlayerPrefs.SetString("SolvedSectionName", sectionName);
        solvedLevel.ChpaterName = chapterName;
        solvedLevel.SectionName = sectionName;
    }

    public void SetSovledLvName(string lvName)
    {
        PlayerPrefs.SetString("SolvedLevelName", lvName);
        solvedLevel.LevelName = lvName;
    }

    #endregion
    #region 当前关卡
    /// <summary>
    /// 进入下一关前设置GameData，不要在Lv界面加载完成后设置GameLevelData
    /// </summary>
    /// <param name="chapterIndex"></param>
    /// <param name="sectionIndex"></param>
    /// <param name="lvIndex"></param>
    public void SetCurrentLv(int chapterIndex, int sectionIndex, int lvIndex)
    {
        // Indices must be valid for runtimeChapters, that chapter's sections and that section's
        // levels, or the list lookups below throw. Names and counts are derived from the loaded
        // data rather than passed in.
        ChapterIndex = chapterIndex;
        SectionIndex = sectionIndex;
        LevelIndex = lvIndex;

        RuntimeChapterDomain domain = runtimeChapters[ChapterIndex];
        ChapterName = domain.chapter.ChapterName;
        SectionName = domain.chapter.Sections[sectionIndex];

        SectionCount = domain.chapter.Sections.Count;
        LettersCount = domain.chapter.letterCount;

        LevelName = domain.sections[sectionIndex].lvs[lvIndex].name;
    }
    #endregion

    #region 关卡
    void Start()
    {

        // Copies the solved position into the current one, so play resumes where the player last
        // finished.
        InitLevelData();
        NotificationManager.GetInstance().notification_cancel(2);
        // The schedule call runs only while isNotification is set, while the cancel call above
        // runs every time.
        if (isNotification == true)
        {
            NotificationManager.GetInstance().notification_free_spin(Function.GetNextNotifyTime());
        }
    }
    /// <summary>
    /// Both lookups use the current indices, so they assume SetCurrentLv or InitLevelData has
    /// already run.
    /// </summary>
    public RuntimeSectionDomain GetCurrentSectionDomain()
    {
        return runtimeChapters[ChapterIndex].sections[SectionIndex];
    }

    /// <summary>
    /// 获取当前等级
    /// </summary>
    /// <returns></returns>
    public GameLevel GetCurrentLv()
    {
        return runtimeChapters[ChapterIndex].sections[SectionIndex].lvs[LevelIndex];
    }

    public void InitLevelData()
    {
        // Names are copied from the saved values, not derived as in SetCurrentLv, while the counts
        // are read from the loaded chapter.
        ChapterIndex = solvedLevel.ChapterIndex;
        SectionIndex = solvedLevel.SectionIndex;
        LevelIndex = solvedLevel.LevelIndex;
        ChapterName = solvedLevel.ChpaterName;
        SectionName = solvedLevel.SectionName;
        LevelName = solvedLevel.LevelName;

        LettersCount = runtimeChapters[ChapterIndex].chapter.letterCount;
        SectionCount = runtimeChapters[ChapterIndex].chapter.Sections.Count;
    }
    #endregion



    #region 每日奖励
    public bool isShowDaily()
    {
        // Compares against the local date, so it returns false only on the same calendar day that
        // was stored. A saved 0/0/0 always gives true.
        if (year == DateTime.Today.Year && month == DateTime.Today.Month && day == DateTime.Today.Day)
            return false;
        else
            return true;
    }

    public static int GetTodaysDate()
    {
        // Whole days since 1970-01-01 in local time, truncated, so 1.9 days gives 1. The
        // timestamps below use UTC seconds instead.
        return (int)(DateTime.Now - new DateTime(1970, 1, 1)).TotalDays;
    }

    public static string GetTimeStamp()
    {
        // Unix seconds in UTC. The string form is what the PlayerPrefs time keys store and parse
        // back with long.Parse.
        return Convert.ToInt64((DateTime.UtcNow - new DateTime(1970, 1, 1)).TotalSeconds).ToString();
    }

    public static long GetTimeStampToInt64()
    {
        return Convert.ToInt64((DateTime.UtcNow - new DateTime(1970, 1, 1)).TotalSeconds);
    }
    #endregion

    #region 金币双倍
    // 局内开启时间
    private static long GoldDoubleStartTime
    {
        // Stored as a string because PlayerPrefs has no long type.
        get { return long.Parse(PlayerPrefs.GetString("GoldDoubleStartTime", "0")); }
        set { PlayerPrefs.SetString("GoldDoubleStartTime", GetTimeStamp()); }
    }

    // 时长
    public static float GoldDoubleDays
    {
        get { return PlayerPrefs.GetFloat("GetGoldDoubleDays", 0); }
        set
        {
            // A positive duration also stamps a start time. Zero or a negative value only stores
            // the number.
            PlayerPrefs.SetFloat("GetGoldDoubleDays", value);
            if (value > 0) GoldDoubleStartTime = GetTimeStampToInt64();
        }
    }

    public static bool isGoldDouble
    {
        get
        {
            // Driven by the CoinRewardTimeLeftSeconds timer, not by GoldDoubleDays.
            return CoinRewardTimeLeftSeconds > 0;
        }
    }

    // 累计购买双倍天数
    public static int GoldDoubleTimes
    {
        get { return PlayerPrefs.GetInt("GoldDoubleTimes", 0); }
        set {
            // Only grows: a value not above the stored count is ignored.
            if (value > PlayerPrefs.GetInt("GoldDoubleTimes", 0))
                PlayerPrefs.SetInt("GoldDoubleTimes", value);
        }
    }

    public static int IsGoldDoublePurchased(int index)
    {
        // Per-index flag under its own key. It reads 0 until SetGoldDoublePurchased writes 1, and
        // nothing here clears it.
        return PlayerPrefs.GetInt("IsGoldDoublePurchased" + index, 0);
    }

    public static void SetGoldDoublePurchased(int index)
    {
        PlayerPrefs.SetInt("IsGoldDoublePurchased" + index, 1);
    }

    #endregion

    #region spin  
    public static bool isReadyToSpin
    {
        get
        {
            // Defaults to ready. When not ready, the getter checks the UTC seconds elapsed since
            // lastSpinTime and flips itself back to ready once they strictly exceed the delay.
            // With a 30-minute delay, a spin at t becomes available at t + 1801, so reading this
            // property can write PlayerPrefs.
            int ready = PlayerPrefs.GetInt("isReadyToSpin", 1);
            if (ready == 0)
            {
                long startTime = long.Parse(PlayerPrefs.GetString("lastSpinTime", "0"));
				long now = GameData.GetTimeStampToInt64();
				long delay = now - startTime;
				if (delay > SDKInfo.Inst.spinDelayTimeInMinute * 60)
                {
                    ready = 1;
                    PlayerPrefs.SetInt("isReadyToSpin", 1);
                }
            }

            return ready == 1;
        }
        set
        {
            PlayerPrefs.SetInt("isReadyToSpin", value.BoolToInt());
            // Setting false starts the cooldown by stamping the current time. Setting true leaves
            // lastSpinTime as it is.
            if (!value) PlayerPrefs.SetString("lastSpinTime", GetTimeStamp());
        }
    }

    // freespin剩余CD秒数
    public static int SpinCDTimeLeft
    {
        get
        {
            // Computed from lastSpinTime alone, independent of the isReadyToSpin flag, and clamped
            // at 0. A 30-minute delay with 600 seconds elapsed gives 1800 - 600 = 1200.
            long timeStampToInt64 = GetTimeStampToInt64();
            long time = long.Parse(PlayerPrefs.GetString("lastSpinTime", "0"));
            int leftTimes = SDKInfo.Inst.spinDelayTimeInMinute * 60 - (int)(timeStampToInt64-time);
            if(leftTimes <= 0)
            {
                return 0;
            }
            return leftTimes;
        }
    }
    #endregion

    #region freespin5level
    public bool HasStartFiveLevels()
    {
        DateTime now = DateTime.Now;
        // The start time is a DateTime.ToBinary value saved as a string. An empty string becomes
        // FromBinary(0), year 1, which is far more than a day ago, so the result is false.
        string s = PlayerPrefs.GetString("fiveLevelStartTime");
        long temp = 0;
        if (!s.Equals(string.Empty))
        {
            temp = Convert.ToInt64(s);
        }

        DateTime FiveLevelStartTime = DateTime.FromBinary(temp);
        if (now.Subtract(FiveLevelStartTime).TotalDays >= 1)
        {
            return false;
        }
        else
        {
            return true;
        }
    }
    public bool isFiveLevelsReady
    {
        get
        {
            // Ready when the furthest solved chapter has reached SDKInfo's start chapter, no run
            // is inside its FiveLevelCD window, and today's day number is later than the stored
            // fiveLevelTimeStamp. Reading it while all of these hold also resets runningFiveLevels
            // to 0.
            if (MonoSingleton<GameData>.Instance.solvedLevel.ChapterIndex >= SDKInfo.Inst.GoldX3StartChapter && !FiveLevelsTime() && GameData.GetTodaysDate() > PlayerPrefs.GetInt("fiveLevelTimeStamp", 0))
            {
                PlayerPrefs.SetInt("runningFiveLevels", 0);
                return true;
            }
            return false;
        }
    }

    public bool isFiveLevelStart
    {
        get
        {
            // Any nonzero stored value counts as started.
            return PlayerPrefs.GetInt("IsFiveLevelStart", 0) == 0 ?  false:  true;
        }
        set
        {
            Debug.Log("设置活动开始？ " + value);
            PlayerPrefs.SetInt("IsFiveLevelStart", value.BoolToInt());
        }
    }

    public bool FiveLevelsTime()
    {
        // Returns false without touching PlayerPrefs when the event has not started. Otherwise it
        // returns true while fewer than FiveLevelCD minutes have passed since the stored start,
        // and on expiry it also resets runningFiveLevels.
        if (!isFiveLevelStart)
            return false;
        DateTime now = DateTime.Now;

        string s = PlayerPrefs.GetString("fiveLevelStartTime");
        long temp = 0;
        if (!s.Equals(string.Empty))
        {
            temp = Convert.ToInt64(s);
        }

        DateTime FiveLevelStartTime = DateTime.FromBinary(temp);
        if (now.Subtract(FiveLevelStartTime).TotalMinutes < SDKInfo.Inst.FiveLevelCD)
        {
            return true;
        }
        else
        {
            PlayerPrefs.SetInt("runningFiveLevels", 0);
            return false;
        }
    }

    #endregion

    #region 金币双倍 时间
    // 时间进度
    public static float CoinRewardTimeLeftPercentage
    {
        get
        {
            // Remaining time over total time, between 0 and 1. A 3600-second total with 900
            // seconds elapsed gives 2700 / 3600 = 0.75. Returns 0 when no total is saved or the
            // timer has run out.
            int totalTime = PlayerPrefs.GetInt("CoinRewardTotalSeconds", 0);
            float percentage = 0;
            if (totalTime > 0)
            {
                if (isGoldDouble)
                    percentage = CoinRewardTimeLeftSeconds * 1.0f / totalTime;
                else
                    percentage = 0;
            }
            return percentage;
        }
    }
    
    // 剩余时间
    public static string CoinRewardTimeLeft
    {
        get
        {
            // Shows only the largest unit, truncated, and each test is strictly greater than its
            // limit. So 90000 s gives "1D", exactly 86400 gives "24H", exactly 3600 gives "60MIN",
            // 60 gives "60S", and 0 gives "time out".
            string time = "time out";
            int temp = CoinRewardTimeLeftSeconds;
            if (temp > 24 * 60 * 60)
            {
                time = (temp / (24 * 60 * 60)).ToString() + "D";
            }
            else
            if (temp > 60 * 60)
            {
                time = (temp / (60 * 60)).ToString() + "H";
            }
            else
            if (temp > 60)
            {
                time = (temp / (60)).ToString() + "MIN";
            }
            else
            if (temp > 0)
            {
                time = temp.ToString() + "S";
            }

            return time;
        }
    }

    public static int CoinRewardTimeLeftSeconds
    {
        get
        {
            // A total of 0 means no timer is running. Otherwise remaining time = total minus the
            // seconds since CoinRewardStartTime. A negative difference means the clock is earlier
            // than the saved start. That case and expiry both zero the total, so later reads
            // return 0 without parsing the start time.
            int totalTime = PlayerPrefs.GetInt("CoinRewardTotalSeconds", 0);
            if (totalTime <= 0)
            {
                return 0;
            }
            else
            {
                // 正常化
                long diff = GetTimeStampToInt64() - long.Parse(PlayerPrefs.GetString("CoinRewardStartTime", "0"));
                if (diff < 0)
                {
                    Debug.LogError("时间被篡改！");
                    PlayerPrefs.SetInt("CoinRewardTotalSeconds", 0);
                    return 0;
                }
                else
                {
                    int remainTime = totalTime - (int)(diff);
                    if (remainTime <= 0)
                    {
                        PlayerPrefs.SetInt("CoinRewardTotalSeconds", 0);
                        return 0;
                    }
                    else
                    {
                        return remainTime;
                    }
                }

            }
        }
        set
        {
            // A new start time is stamped only when no timer is running, so while one is active
            // the value counts from the existing start. Started 1000 s ago with a total of 3600,
            // setting 7200 leaves 6200 remaining. Reading the getter here can itself zero an
            // expired total first.
            if (CoinRewardTimeLeftSeconds == 0) PlayerPrefs.SetString("CoinRewardStartTime", GetTimeStamp());
            Debug.Log("翻倍时间加到：" + value);
            PlayerPrefs.SetInt("CoinRewardTotalSeconds", value);
        }
    }
    #endregion

    #region free hint times

    //freeHint剩余次数
    public static int FreeHintTimes
    {
        get
        {
            return PlayerPrefs.GetInt("FreeHintTimes", 0);
        }
        set
        {
            PlayerPrefs.SetInt("FreeHintTimes", value);
        }
    }

    public static bool isRMBPlayer
    {
        get
        {
            // Stored as 1 for true and 0 for false.
            return PlayerPrefs.GetInt("isRMBPlayer", 0) == 1;
        }
        set
        {
            PlayerPrefs.SetInt("isRMBPlayer", value ? 1 : 0);
        }
    }

    private static string LastAppVersion
    {
        // "0.0.0" marks a save that never recorded a version. IfOldVersion treats it as older than
        // any three-part start version that has a nonzero part.
        get { return PlayerPrefs.GetString("LastAppVersion", "0.0.0"); }
        set { PlayerPrefs.SetString("LastAppVersion", value); }
    }

    #endregion

    public static string Dic_WordLock = "????";
    /// <summary>
    /// Sentinel that Dic_CurrentTagHead returns when Dic_CurrentTagIndex is past the end of the
    /// dictionary, and that the index properties test for.
    /// </summary>
    public static string Dic_HeadNull = "null";
    private static int _dic_totalWords = -1;
    /// <summary>
    /// 未锁定单词数量
    /// </summary>
    /// <returns></returns>
    public static int Dic_TotalWords
    {
        get
        {
            // Counts every word in the full dictionary asset on first read and reuses the result
            // afterwards.
            if (_dic_totalWords == -1)
            {
                _dic_totalWords = CountWords(Dic_GameDictionary._DictionaryAssets);
            }
            return _dic_totalWords;
        }
    }

    private static DictionaryAssets _gameDictionary;
    public static DictionaryAssets Dic_GameDictionary
    {
        get
        {
            // _gameDictionary is assigned before the sync methods run, because they and the
            // counters they call read Dic_GameDictionary again. With the field already set, those
            // nested reads get this instance instead of loading it again.
            if (_gameDictionary == null)
            {
                _gameDictionary = Resources.Load<DictionaryAssets>("Dictionary/DictionaryAsset");
                // The solved list is replaced with an empty one, so it is rebuilt only from saved
                // progress and not from whatever the loaded asset holds.
                _gameDictionary._SolvedWordsAssets = new List<DictionaryItems>();

                if (IfOldVersion)
                {
                    SynOldVersionData();
                }
                else
                {
                    SynSolvedWords();
                }
            }
            return _gameDictionary;
        }
    }
    private static bool IfOldVersion
    {
        get
        {
            // Compares dot-separated numeric parts left to right, and the first part that differs
            // decides. A different part count counts as old, and equal versions count as not old.
            // With the saved default "0.0.0" and a three-part start version whose first part is 1,
            // the first comparison 0 < 1 returns true.
            var startVersion = SDKInfo.Inst._DicInfos.StartAppVersion.Split('.');
            var lastVersion = LastAppVersion.Split('.');
            if (startVersion.Length != lastVersion.Length) return true;
            int startV;
            int lastV;
            for (int i = 0; i < startVersion.Length; i++)
            {
                startV = int.Parse(startVersion[i]);
                lastV = int.Parse(lastVersion[i]);
                if (lastV > startV)
                {
                    return false;
                }
                else if (lastV < startV)
                {
                    return true;
                }
            }
            return false;
        }
    }
    private static void SynOldVersionData()
    {
        // Deletes the saved string first, because the Dic_SolvedWordsInDic setter refuses any
        // value that is not longer than the stored one. The rebuilt string written at the end must
        // be able to replace it.
        Dic_ClearSolvedWordsInDic();
        Debug.Log("同步词典数据：" + MonoSingleton<GameData>.Instance.solvedLevel.ChapterIndex + "-" + MonoSingleton<GameData>.Instance.solvedLevel.SectionIndex + "-" + MonoSingleton<GameData>.Instance.solvedLevel.LevelIndex);
        //已通关章节
        for (int i = 0; i < MonoSingleton<GameData>.Instance.solvedLevel.ChapterIndex; i++)
        {
            // Every level of every chapter before the solved chapter adds its '|'-separated
            // ValidWords. Then come all sections before the solved section, then all levels before
            // the solved level.
            GameLevel[] gls = ResourceManager.LoadGameLevels(i);
            for (int j = 0, jMax = gls.Length; j < jMax; j++)
            {
                addNewWordToAssets(_gameDictionary._SolvedWordsAssets, gls[j].ValidWords.ToString().Split('|'));
            }
        }
        //已通关节
        for (int j = 0; j < MonoSingleton<GameData>.Instance.solvedLevel.SectionIndex; j++)
        {
            GameLevel[] gls = ResourceManager.LoadGameLevels(MonoSingleton<GameData>.Instance.solvedLevel.ChapterIndex, j);
            for (int i = 0, iMax = gls.Length; i < iMax; i++)
            {
                addNewWordToAssets(_gameDictionary._SolvedWordsAssets, gls[i].ValidWords.ToString().Split('|'));
            }
        }
        //已通关卡
        for (int k = 0; k < MonoSingleton<GameData>.Instance.solvedLevel.LevelIndex; k++)
        {
            GameLevel gl = ResourceManager.LoadGameLevels(MonoSingleton<GameData>.Instance.solvedLevel.ChapterIndex, MonoSingleton<GameData>.Instance.solvedLevel.SectionIndex, k);
            addNewWordToAssets(_gameDictionary._SolvedWordsAssets, gl.ValidWords.ToString().Split('|'));
        }
        // The solved level itself is read from its grid instead, so only words present in Map are
        // added.
        GameLevel gl1 = ResourceManager.LoadGameLevels(MonoSingleton<GameData>.Instance.solvedLevel.ChapterIndex, MonoSingleton<GameData>.Instance.solvedLevel.SectionIndex, MonoSingleton<GameData>.Instance.solvedLevel.LevelIndex);

        //当前通关卡 Vertical
        int dataIndex = 0;
        // Map is a row-major grid X wide and Y tall, so index = x + y * X. With X = 5, head index
        // 12 gives column 2, row 2. A vertical word is read downward from its head until an empty
        // cell or the bottom edge.
        int hx = 0; int hy = 0;
        StringBuilder sb = new StringBuilder();
        for (int i = 0, iMax = gl1.MapVerticalHeadIndex.Count; i < iMax; i++)
        {
            sb = new StringBuilder();
            dataIndex = gl1.MapVerticalHeadIndex[i];
            hx = dataIndex % gl1.X;
            hy = dataIndex / gl1.X;
            sb.Append(gl1.Map[dataIndex]);
            for (int j = 1; hy + j < gl1.Y && gl1.Map[hx + (hy + j) * gl1.X] != ""; j++)
            {
                sb.Append(gl1.Map[hx + (hy + j) * gl1.X]);
            }
            // Single letters are not words and are skipped.
            if (sb.Length > 1)
            {
                Debug.Log(sb);
                addNewWordToAssets(_gameDictionary._SolvedWordsAssets, sb.ToString());
            }
        }

        //当前通关卡 Horizontal
        for (int i = 0, iMax = gl1.MapHorizontalHeadIndex.Count; i < iMax; i++)
        {
            sb = new StringBuilder();
            dataIndex = gl1.MapHorizontalHeadIndex[i];
            hx = dataIndex % gl1.X;
            hy = dataIndex / gl1.X;
            sb.Append(gl1.Map[dataIndex]);
            // Horizontal words are read rightward from the head until an empty cell or the right
            // edge.
            for (int j = 1; hx + j < gl1.X && gl1.Map[hx + j + hy * gl1.X] != ""; j++)
            {
                sb.Append(gl1.Map[hx + j + hy * gl1.X]);
            }
            if (sb.Length > 1)
            {
                Debug.Log(sb);
                addNewWordToAssets(_gameDictionary._SolvedWordsAssets, sb.ToString());
            }
        }
        // Sorting with the flag set also rewrites the saved solved-word string from the rebuilt
        // list. Recording the running version afterwards makes later loads take the SynSolvedWords
        // path, unless the start version is newer.
        sortorderWordAssets(_gameDictionary._SolvedWordsAssets, true);
        LastAppVersion = Application.version;
    }
    private static void SynSolvedWords()
    {
        // The saved strings are built by appending "|" + word, so they usually begin with an empty
        // piece, which is skipped.
        string[] s = Dic_SolvedWordsInDic.Split('|');
        for (int i = 0, iMax = s.Length; i < iMax; i++)
        {
            if (s[i].Length < 1) continue;
            addNewWordToAssets(_gameDictionary._SolvedWordsAssets, s[i]);
        }
        sortorderWordAssets(_gameDictionary._SolvedWordsAssets);
        string[] s2 = Dic_NewSolvedWordsInDic.Split('|');
        for (int i = 0, iMax = s2.Length; i < iMax; i++)
        {
            if (s2[i].Length < 1) continue;
            // New words are added into whatever _NewSolvedWordsAssets the loaded asset already
            // holds. Only the solved list is reset in Dic_GameDictionary.
            addNewWordToAssets(_gameDictionary._NewSolvedWordsAssets, s2[i]);
        }
        sortorderWordAssets(_gameDictionary._NewSolvedWordsAssets);
    }
    /// <summary>
    /// isSynOldVersion == true 表示按照版本同步数据
    /// 所以预览数据从旧存档库中（Dic_SolvedWordsInDic）读取
    /// 版本同步的话， Dic_NewSolvedWordsInDic 就存储无用数据
    /// </summary>
    /// <param name="WordsAssets"></param>
    /// <param name="isSynOldVersion"></param>
    private static void sortorderWordAssets(List<DictionaryItems> WordsAssets, bool isSynOldVersion = false)
    {
        // Sorts groups by head letter and each group's words alphabetically, and counts them into
        // sum. With isSynOldVersion set, it also appends every word to the current saved string.
        // It writes '|' only once the builder already holds at least two characters, so the first
        // word gets no leading separator.
        int sum = 0;
        StringBuilder sb = new StringBuilder();
        sb.Append(Dic_SolvedWordsInDic);
        WordsAssets.Sort((x, y) => x._Head.CompareTo(y._Head));
        for (int i = 0, iMax = WordsAssets.Count; i < iMax; i++)
        {
            WordsAssets[i]._Words = WordsAssets[i]._Words.OrderBy(x => x).ToList();
            sum += WordsAssets[i]._Words.Count;
            if (isSynOldVersion)
            {
                for (int j = 0, jMax = WordsAssets[i]._Words.Count; j < jMax; j++)
                {
                    sb.Append(sb.Length < 2 ? string.Empty : "|");
                    sb.Append(WordsAssets[i]._Words[j]);
                }
            }
        }
        if (isSynOldVersion)
        {
            Dic_SolvedWordsInDic = sb.ToString();
            // 防止700词新老版本领取礼包数量问题
            if (SDKInfo.Inst._DicInfos.IsReduceGiftOfOldVersion)
            {
                // When configured, marks every reachable gift except the last as already opened.
                // GiftOpenCount becomes the second-to-last ready threshold, so only the last
                // threshold stays above it. With ready thresholds 30, 60 and 100, the count
                // becomes 60 and only 100 remains ready.
                var giftReadyList = Dic_GiftReadyList;
                Debug.Log(giftReadyList.Count);
                if (giftReadyList.Count > 1)
                    Dic_GiftOpenCount = giftReadyList[giftReadyList.Count - 2];
                Debug.Log("老用户精简后礼包数" + Dic_GiftReadyList.Count);
            }
        }
    }
    private static void addNewWordToAssets(List<DictionaryItems> WordsAssets, string[] newWords)
    {
        for (int j = 0, jMax = newWords.Length; j < jMax; j++)
        {
            addNewWordToAssets(WordsAssets, newWords[j]);
        }
    }
    private static void addNewWordToAssets(List<DictionaryItems> WordsAssets, string newWord)
    {
        // Words shorter than two letters are dropped. The head is the upper-cased first letter,
        // and words are stored lower-case without duplicates. So "Cat" goes to group "C" as "cat",
        // and a later "CAT" adds nothing.
        if (newWord.Length < 2) return;
        string head = newWord.Substring(0, 1).ToUpper();
        bool isNewHead = true;
        for (int i = 0, iMax = WordsAssets.Count; i < iMax; i++)
        {
            if (WordsAssets[i]._Head == head)
            {
                isNewHead = false;
                if (!WordsAssets[i]._Words.Contains(newWord.ToLower()))
                {
                    WordsAssets[i]._Words.Add(newWord.ToLower());
                }
                break;
            }
        }
        if (isNewHead)
        {
            DictionaryItems item = new DictionaryItems();
            item._Head = head;
            item._Words.Add(newWord.ToLower());
            WordsAssets.Add(item);
        }
    }

    public static void Dic_AddSolvedWord(string newWord)
    {
        // Unlike addNewWordToAssets, this has no length check. A word already in the solved list
        // returns at once, so nothing is appended to either saved string and nothing is recounted.
        string head = newWord.Substring(0, 1).ToUpper();
        bool isNewHead = true;
        for (int i = 0, iMax = Dic_GameDictionary._SolvedWordsAssets.Count; i < iMax; i++)
        {
            if (Dic_GameDictionary._SolvedWordsAssets[i]._Head == head)
            {
                isNewHead = false;
                if (!Dic_GameDictionary._SolvedWordsAssets[i]._Words.Contains(newWord.ToLower()))
                {
                    Dic_GameDictionary._SolvedWordsAssets[i]._Words.Add(newWord.ToLower());
                    Dic_GameDictionary._SolvedWordsAssets[i]._Words = Dic_GameDictionary._SolvedWordsAssets[i]._Words.OrderBy(x => x).ToList();
                }
                else
                {
                    return;
                }
                break;
            }
        }
        // A new head group is the same object in both lists, so the addNewWordToAssets call below
        // finds the word already there and adds no duplicate. For an existing head, that call adds
        // the word to the new-words list.
        if (isNewHead)
        {
            DictionaryItems item = new DictionaryItems();
            item._Head = head;
            item._Words.Add(newWord.ToLower());
            Dic_GameDictionary._SolvedWordsAssets.Add(item);
            Dic_GameDictionary._NewSolvedWordsAssets.Add(item);
        }
        addNewWordToAssets(Dic_GameDictionary._NewSolvedWordsAssets, newWord);

        Dic_GameDictionary._SolvedWordsAssets = Dic_GameDictionary._SolvedWordsAssets.OrderBy(x => x._Head).ToList();
        Dic_GameDictionary._NewSolvedWordsAssets = Dic_GameDictionary._NewSolvedWordsAssets.OrderBy(x => x._Head).ToList();
        // Appending keeps the saved string growing, which its setter requires. The totals are set
        // to -1 so the next read recounts them.
        Dic_SolvedWordsInDic = Dic_SolvedWordsInDic + "|" + newWord;
        Dic_TotalSolvedWords = -1;

        Dic_NewSolvedWordsInDic = Dic_NewSolvedWordsInDic + "|" + newWord;
        Dic_TotalNewSolvedWords = -1;
    }


    public static string Dic_SolvedWordsInDic
    {
        get
        {
            return PlayerPrefs.GetString("Dic_SolvedWordsInDic", string.Empty);
        }
        set
        {
            // Writes only when the new string is longer than the stored one, and otherwise logs a
            // warning, so the value cannot shrink through this setter. Dic_ClearSolvedWordsInDic
            // resets it by deleting the key.
            if (value.Length > Dic_SolvedWordsInDic.Length)
                PlayerPrefs.SetString("Dic_SolvedWordsInDic", value);
            else Debug.LogWarning("已解锁词典单词数据丢失？");
        }
    }

    private static void Dic_ClearSolvedWordsInDic()
    {
        PlayerPrefs.DeleteKey("Dic_SolvedWordsInDic");
    }

    public static string Dic_NewSolvedWordsInDic
    {
        get
        {
            return PlayerPrefs.GetString("Dic_NewSolvedWordsInDic", string.Empty);
        }
        set
        {
            PlayerPrefs.SetString("Dic_NewSolvedWordsInDic", value);
        }
    }

    /// <summary>
    /// 当前列表Index
    /// </summary>
    /// <returns></returns>
    public static int Dic_CurrentTagIndex
    {
        get
        {
            return PlayerPrefs.GetInt("Dic_CurrentTagIndex", 0);
        }
        set
        {
            PlayerPrefs.SetInt("Dic_CurrentTagIndex", value);
        }
    }
    public static string Dic_CurrentTagHead
    {
        get
        {
            // Dic_CurrentTagIndex indexes the full dictionary asset. An index past its end yields
            // the Dic_HeadNull sentinel.
            if (Dic_GameDictionary._DictionaryAssets.Count > Dic_CurrentTagIndex)
                return Dic_GameDictionary._DictionaryAssets[Dic_CurrentTagIndex]._Head;
            else
                return Dic_HeadNull;
        }
    }
    public static int Dic_CurrentSolvedIndex
    {
        get
        {
            // Finds the solved group whose head matches the current tab. It returns -1 when there
            // is no tab head or no solved word starts with that letter. Each loop pass rereads
            // Dic_CurrentTagHead.
            if (Dic_CurrentTagHead == Dic_HeadNull) return -1;
            for (int i = 0, iMax = Dic_GameDictionary._SolvedWordsAssets.Count; i < iMax; i++)
            {
                if (Dic_GameDictionary._SolvedWordsAssets[i]._Head == Dic_CurrentTagHead)
                    return i;
            }
            return -1;
        }
    }
    public static int Dic_CurrentNewSolvedIndex
    {
        get
        {
            if (Dic_CurrentTagHead == Dic_HeadNull) return -1;
            for (int i = 0, iMax = Dic_GameDictionary._NewSolvedWordsAssets.Count; i < iMax; i++)
            {
                if (Dic_GameDictionary._NewSolvedWordsAssets[i]._Head == Dic_CurrentTagHead)
                    return i;
            }
            return -1;
        }
    }

    //-----------------Solved Words-----------------
    private static int _dic_totalSolvedWords = -1;
    public static int Dic_TotalSolvedWords
    {
        get
        {
            // -1 means "recount on next read". The setter lets other code force a recount or set
            // an exact value, as CleanNewSolvedWord does with 0.
            if (_dic_totalSolvedWords == -1)
            {
                _dic_totalSolvedWords = CountWords(Dic_GameDictionary._SolvedWordsAssets);
            }
            return _dic_totalSolvedWords;
        }
        set
        {
            _dic_totalSolvedWords = value;
        }
    }
    //--------------New Solved Words-------------
    private static int _dic_totalNewSolvedWords = -1;
    public static int Dic_TotalNewSolvedWords
    {
        get
        {
            if (_dic_totalNewSolvedWords == -1)
            {
                _dic_totalNewSolvedWords = CountWords(Dic_GameDictionary._NewSolvedWordsAssets);
            }
            return _dic_totalNewSolvedWords;
        }
        set
        {
            _dic_totalNewSolvedWords = value;
        }
    }
    private static int CountWords(List<DictionaryItems> list)
    {
        // Sum of the word counts over all head groups, which is 0 for an empty list.
        int result = 0;
        for (int i = 0, iMax = list.Count; i < iMax; i++)
        {
            result += list[i]._Words.Count;
        }
        return result;

    }
    public static void CleanNewSolvedWord()
    {
        // Clears the new-word list, its count and its saved string together, so all three agree
        // afterwards.
        Dic_GameDictionary._NewSolvedWordsAssets = new List<DictionaryItems>();
        Dic_TotalNewSolvedWords = 0;
        Dic_NewSolvedWordsInDic = string.Empty;
    }


    public static void CleanNewSolvedWordOfCurrent()
    {
        // Removes the whole letter group for the current tab from the in-memory new-word list and
        // forces a recount.
        if (Dic_CurrentNewSolvedIndex != -1)
        {
            Dic_GameDictionary._NewSolvedWordsAssets.RemoveAt(Dic_CurrentNewSolvedIndex);
            Dic_TotalNewSolvedWords = -1;
        }
    }

    //-----------------Gift----------
    public static int Dic_GiftOpenCount
    {
        get
        {
            return PlayerPrefs.GetInt("Dic_GiftOpenCount", 0);
        }
        set
        {
            PlayerPrefs.SetInt("Dic_GiftOpenCount", value);
        }
    }

    public static List<int> Dic_GiftReadyList
    {
        get
        {
            // Builds cumulative thresholds from GiftWordsList, repeating its last entry once the
            // list runs out. It keeps the thresholds reached by the solved-word total that are
            // also above GiftOpenCount. With GiftWordsList 10, 20, 45 words solved and 10 opened:
            // 10 is not above 10, 30 is kept, and 50 exceeds 45 and ends the loop, giving [30]. An
            // empty GiftWordsList gives an empty list.
            int curr = 0;
            int i = 0;
            List<int> readyList = new List<int>();
            if (SDKInfo.Inst._DicInfos.GiftWordsList.Length > 0)
            {
                while (Dic_TotalSolvedWords >= curr)
                {
                    if (i >= SDKInfo.Inst._DicInfos.GiftWordsList.Length) i = SDKInfo.Inst._DicInfos.GiftWordsList.Length - 1;
                    curr += SDKInfo.Inst._DicInfos.GiftWordsList[i];
                    if (curr <= Dic_TotalSolvedWords && curr > Dic_GiftOpenCount)
                    {
                        readyList.Add(curr);
                    }
                    i++;
                }
            }
            return readyList;
        }
    }

    public static int Dic_NextGiftCount
    {
        get
        {
            // Same cumulative walk, but it returns the first threshold above the solved total,
            // capped by Dic_TotalWords. With 10, 20 and 45 solved it returns min(50, total words).
            int curr = 0;
            int i = 0;
            while (Dic_TotalSolvedWords >= curr)
            {
                if (i >= SDKInfo.Inst._DicInfos.GiftWordsList.Length) i = SDKInfo.Inst._DicInfos.GiftWordsList.Length - 1;
                curr += SDKInfo.Inst._DicInfos.GiftWordsList[i];
                i++;
            }
            return Mathf.Min(curr, Dic_TotalWords);
        }
    }

    public static int Dic_CurrentGiftGold
    {
        get
        {
            // Walks the thresholds past GiftOpenCount and uses the number of steps taken as the
            // gold index, clamped to the last entry of GiftGoldsList. With GiftWordsList 10, 20
            // and 0 opened, one step (curr 10) gives GiftGoldsList[1]. With 10 opened, two steps
            // (10, then 30) give index 2, clamped when GiftGoldsList is shorter.
            int curr = 0;
            int i = 0;
            while (Dic_GiftOpenCount >= curr)
            {
                if (i >= SDKInfo.Inst._DicInfos.GiftWordsList.Length) curr += SDKInfo.Inst._DicInfos.GiftWordsList[SDKInfo.Inst._DicInfos.GiftWordsList.Length - 1];
                else curr += SDKInfo.Inst._DicInfos.GiftWordsList[i];
                i++;
            }
            if (i >= SDKInfo.Inst._DicInfos.GiftGoldsList.Length) i = SDKInfo.Inst._DicInfos.GiftGoldsList.Length - 1;
            return SDKInfo.Inst._DicInfos.GiftGoldsList[i];
        }
    }
    public static int Dic_CurrentGiftCount
    {
        get
        {
            // Returns the size of the step whose threshold first passes GiftOpenCount. With 10, 20
            // and 0 opened it is 10, and with 10 opened it is 20. Once the walk runs past the
            // list, it returns the last entry.
            int curr = 0;
            int i = 0;
            while (Dic_GiftOpenCount >= curr)
            {
                if (i >= SDKInfo.Inst._DicInfos.GiftWordsList.Length) return SDKInfo.Inst._DicInfos.GiftWordsList[SDKInfo.Inst._DicInfos.GiftWordsList.Length - 1];
                curr += SDKInfo.Inst._DicInfos.GiftWordsList[i];
                i++;
            }
            i--;
            return SDKInfo.Inst._DicInfos.GiftWordsList[i];
        }
    }
    public static bool Dic_IsFirstGift
    {
        get
        {
            // Starts true. The setter only ever records false, so assigning true has no effect.
            return PlayerPrefs.GetInt("Dic_IsFirstGift", 1) == 1;
        }
        set
        {
            if (!value)
                PlayerPrefs.SetInt("Dic_IsFirstGift", 0);
        }
    }
}
