/// <summary>
/// Holds the shared constant strings and float timings: object and canvas names, resource folder
/// and file-name parts, animation state names paired with durations, and assorted keys. Every
/// member is a const, so its value is copied into each caller at compile time, and lookups match
/// the exact characters, case included. Renaming an identifier changes no behaviour, but editing a
/// value changes every place that uses it. Some values are meant to be combined: ResourceManager
/// joins MapFloder, Chapter, WordsFloder and Word into load paths. Many values repeat under
/// different names, and a few differ only by letter case.
/// </summary>
public class ConstConfig {

    /// <summary>
    /// SelectedWord, ExtraWordsTotalCount, ExtraWordCount and RewardCount have no shared prefix, so
    /// each must stay distinct from every other value here. Two constants with equal text cannot be
    /// told apart wherever they are compared.
    /// </summary>
    public const string SelectedWord = "SelectedWord";
    public const string ExtraWordsTotalCount = "ExtraWordsTotalCount";
    public const string ExtraWordCount = "ExtraWordCount";
    public const string RewardCount = "RewardCount";

    /// <summary>
    /// Word, WordPrefixName, ChildWord and BgColorWord all hold "Word". They are separate names
    /// only for reading. Changing one value leaves the others as they are, which can split two keys
    /// that used to match.
    /// </summary>
    public const string Word = "Word";
    public const string MapWord = "MapWord";
    /// <summary>
    /// MapFloder is the root of level paths. ResourceManager follows it with Chapter and a
    /// three-digit index, so chapter index 0 becomes "Map/Chapter001", and a full level path
    /// becomes "Map/Chapter001/Section001/Level001".
    /// </summary>
    public const string MapFloder = "Map";
    /// <summary>
    /// The prefix names go in front of a prefab name inside a folder. With the three-argument
    /// CreateLetter, WordsHintFloder, WordHintPrefixName and "A" give the path
    /// "HintWords/HintWordA".
    /// </summary>
    public const string WordPrefixName = "Word";
    public const string WordHintPrefixName = "HintWord";
    /// <summary>
    /// WordsFloder and Word form the fixed pair used by the one-argument CreateLetter, which loads
    /// "Words/Word" plus the given name; for example, passing WordsStar loads "Words/WordStar".
    /// </summary>
    public const string WordsFloder = "Words";
    public const string WordsHintFloder = "HintWords";
    /// <summary>
    /// WordsEmpty and BgColorEmpty are both "Empty", WordsStar and BgColorStar are both "Star", and
    /// WordsTransparent and BgColorTransparent are both "Transparent". WordsMapStar is "MapStar"
    /// while BgColorStarMap is "StarMap", so those two are not interchangeable.
    /// </summary>
    public const string WordsEmpty = "Empty";
    public const string WordsButter = "Butterfly";
    public const string WordsStar = "Star";
    public const string WordsMapStar = "MapStar";
    public const string WordsTransparent = "Transparent";
    /// <summary>
    /// "Untagged" is the tag Unity gives objects that have no tag set, so comparing an object's tag
    /// with this value tests whether it is untagged.
    /// </summary>
    public const string DefaultTag = "Untagged";
    /// <summary>
    /// Unity appends "(Clone)" to the name of each instantiated object, so this suffix lets a name
    /// be built or trimmed to match an instance.
    /// </summary>
    public const string Clone = "(Clone)";
    public const string Chapter = "Chapter";
    /// <summary>
    /// Equals Word + WordsTransparent + Clone. CreateLetter with WordsTransparent loads
    /// "Words/WordTransparent", and instantiating that prefab gives an object named
    /// "WordTransparent(Clone)", so this value matches that instance's name directly.
    /// </summary>
    public const string WordsTransparentName = "WordTransparent(Clone)";
    public const int ExtraWordHeadLength = 2;

    /// <summary>
    /// ExtraWordFolder equals ExtraWordFile, and ThemesFolder equals ThemesFile. Passing each pair
    /// to LoadExtraWord or LoadThemes therefore reads "ExtraWord/ExtraWord" or "Themes/Themes".
    /// </summary>
    public const string WordBank = "WordBank";
    public const string ExtraWordFolder = "ExtraWord";
    public const string ExtraWordFile = "ExtraWord";
    public const string ThemesFolder = "Themes";
    public const string ThemesFile = "Themes";
    public const string Prefab = "Prefab";
    public const string Picture = "Picture";
    public const string Square = "Square";
    public const string WordBg = "WordBg";
    /// <summary>
    /// WordEmpty here is "WordEmpty", while wordEmpty further down is "wordEmpty". A case-sensitive
    /// comparison treats them as different strings.
    /// </summary>
    public const string WordEmpty = "WordEmpty";
    public const string BgColorEmpty = "Empty";
    public const string BgColorWord = "Word";
    public const string BgColorStar = "Star";
    public const string BgColorStarMap = "StarMap";
    public const string BgColorTransparent = "Transparent";
    public const string ChildWord = "Word";

    #region 动画
    /// <summary>
    /// Each animation group starts with a name constant, followed by state-name strings, most with
    /// a float Duration constant of the same stem. The texts "rc", "tc" and "xh" repeat across
    /// groups, so only the group name paired with them tells which animation they belong to.
    /// </summary>
    public const string ButterflyAnimation = "ButterflyAnimation";
    public const string Butterfly = "Butterfly";
    public const string ButterflyAnimationCf = "cf";
    public const float ButterflyAnimationCfDuration = 1.8f;
    public const string ButterflyAnimationFei = "fei";
    public const float ButterflyAnimationFeiDuration = 0.6f;
    public const string ButterflyAnimationRc = "rc";
    public const float ButterflyAnimationRcDuration = 1.0f;
    public const string ButterflyAnimationTc = "tc";
    public const float ButterflyAnimationTcDuration = 0.5f;
    public const string ButterflyAnimationXh = "xh";
    public const float ButterflyAnimationXhDuration = 1.0f;

    /// <summary>
    /// The Bottle group uses the same "rc", "tc" and "xh" texts as the Butterfly group but with its
    /// own durations: BottleAnimationRcDuration is 0.733, against 1.0 for
    /// ButterflyAnimationRcDuration. Always take a duration from the matching group.
    /// </summary>
    public const string BottleAnimation = "BottleAnimation";
    public const string BottleAnimationClick = "dianji";
    public const float BottleAnimationClickDuration = 0.567f;
    public const string BottleAnimationShouji = "shouji";
    public const float BottleAnimationShoujiDuration = 1.0f;
    public const string BottleAnimationRc = "rc";
    public const float BottleAnimationRcDuration = 0.733f;
    public const string BottleAnimationTc = "tc";
    public const float BottleAnimationTcDuration = 0.5f;
    public const string BottleAnimationXh = "xh";
    public const float BottleAnimationXhDuration = 0.5f;
    /// <summary>
    /// No duration constant is declared beside "xh2", so a caller needing its length cannot read it
    /// from this class.
    /// </summary>
    public const string BottleAnimationXh2 = "xh2";

    public const string LogoAnimation = "LogoAnimation";
    /// <summary>
    /// The value of LogoAnimationRc is "cr". Callers using this constant get that text, not the
    /// "rc" used by the other groups.
    /// </summary>
    public const string LogoAnimationRc = "cr";
    public const float LogoAnimationRcDuration = 0.833f;
    public const string LogoAnimationTc = "tc";
    public const float LogoAnimationTcDuration = 0.5f;
    public const string LogoAnimationXh = "xh";
    public const float LogoAnimationXhDuration = 1.5f;
    #endregion

    public const string Chapters = "Chapters";
    public const string ChapterImage = "ChapterImage";
    public const string ClearImage = "ClearImage";
    public const string ChapterHeadImage = "ChapterHeadImage";
    public const string ChapterNameText = "ChapterNameText";
    public const string SectionButton = "SectionButton";
    public const string SectionName = "SectionName";
    public const string LevelButton = "LevelButton";
    public const string LevelButtonBg = "LevelButtonBg";
    public const string LevelText = "LevelText";
    public const string WordsText = "WordsText";
    public const string SolvedLevel = "SolvedLevel";

    #region 画布

    /// <summary>
    /// PrefabCanvas is the Prefab value and the Canvas value joined by a slash. It has the same
    /// folder/file shape as the keys ResourceManager builds.
    /// </summary>
    public const string PrefabCanvas = "Prefab/Canvas";
    public const string LoadingCanvas = "LoadingCanvas";
    public const string StartCanvas = "StartCanvas";
    public const string PlayCanvas = "PlayCanvas";
    public const string CommonCanvas = "CommonCanvas";
    public const string ShadeCanvas = "ShadeCanvas";
    public const string QuitCanvas = "QuitCanvas";
    public const string ThemesCanvas = "ThemesCanvas";
    public const string DrawLine = "DrawLine";
    public const string DrawDotLine = "DrawDotLine";
    public const string ExtraWordsCanvas = "ExtraWordsCanvas";
    public const string ExtraWordsImage = "ExtraWordsImage";
    public const string ExtraWordsListCanvas = "ExtraWordsListCanvas";
    public const string ExtraWordsListImage = "ExtraWordsListImage";
    public const string WordsImage = "WordsImage";
    public const string PausedCanvas = "PausedCanvas";
    public const string SettingsCanvas = "SettingsCanvas";
    public const string CollectionCanvas = "CollectionCanvas";
    public const string LevelCanvas = "LevelCanvas";
    public const string ChapterCanvas = "ChapterCanvas";
    public const string CoinShopCanvas = "CoinShopCanvas";
    public const string ThemeClearCanvas = "ThemeClearCanvas";
    public const string AnnouncemeCanvas = "AnnouncemeCanvas";
    public const string TripleGoldCoinBoardCanvas = "TripleGoldCoinBoardCanvas";

    #endregion

    public const string ChapterScrollRect = "ChapterScrollRect";
    public const string ChapterGrid = "ChapterGrid";
    public const string CrosswordAreaImage = "CrosswordAreaImage";
    public const string AreaImage = "AreaImage";
    /// <summary>
    /// bottomBorder, pieImage, robImage and bottleButton keep the lower-case first letter in their
    /// values too, so a match needs that exact case.
    /// </summary>
    public const string bottomBorder = "bottomBorder";
    public const string pieImage = "pieImage";
    public const string robImage = "robImage";
    public const string bottleButton = "bottleButton";
    public const string ShuffleCenterPostion = "ShuffleCenterPostion";

    public const string NextButton = "NextButton";
    public const string AdsButton = "AdsButton";
    public const string GoldAdsButton = "GoldAdsButton";
    public const string SectionCoinImage = "SectionCoinImage";
    public const string CollectionButton = "CollectionButton";
    public const string AdsFreeButton = "AdsFreeButton";
    public const string ContackButton = "ContackButton";
    public const string PlayButton = "PlayButton";
    public const string LogoImage = "LogoImage";
    public const string LoadingImage = "LoadingImage";
    public const string SolvedText = "SolvedText";
    /// <summary>
    /// Solved is "Solved", NotSolved is "NoSolved", and NotEmptySolved is "Not solved" with a
    /// space. These are three distinct strings and are not interchangeable.
    /// </summary>
    public const string Solved = "Solved";
    public const string NotSolved = "NoSolved";
    public const string LevelImage = "LevelImage";
    public const string SolvedImage = "SolvedImage";
    public const string Lock = "Lock";
    public const string NotEmptySolved = "Not solved";
    public const string SettingsButton = "SettingsButton";
    public const string ReturnButton = "ReturnButton";
    public const string Clip = "Clip";
    public const string Clear = "Clear";
    public const string ButtonImage = "ButtonImage";

    public const string LettersText = "LettersText";
    public const string Letters = "Letters";
    public const string CollectionTextImage = "CollectionTextImage";
    public const string Collection = "Collection";
    public const string Text = "Text";
    public const string Reward = "Reward";

    public const string CollectionText = "CollectionText";

    public const string StartButton = "StartButton";
    public const string ExtraButton = "ExtraButton";
    public const string ExtraAds = "ExtraAds";

    public const string CoinText = "CoinText";
    public const string IsMusicOpen = "IsMusicOpen";
    public const string IsSmallBell = "IsSmallBell";
    public const string IsAudioOpen = "IsAudioOpen";

    /// <summary>
    /// In the lower-case group from achivement_got to map, each identifier equals its value, so the
    /// identifier shows exactly the text that is matched, spelling included.
    /// </summary>
    public const string achivement_got = "achivement_got";
    public const string win = "win";
    public const string btn_click = "btn_click";
    public const string wheel = "wheel";
    public const string wheel_end = "wheel_end";
    public const string win_package_clear = "win_package_clear";
    public const string win_star_show = "win_star_show";
    public const string gold_got = "gold_got";
    public const string hint = "hint";
    public const string judge_show = "judge_show";
    public const string shuffle = "shuffle";
    public const string word_got = "word_got";
    public const string word_got_extra = "word_got_extra";

    /// <summary>
    /// The base name has no digit, and the numbered names run from 1 to 7. Appending any other
    /// number to the base gives a name none of these constants hold, for example
    /// "word_lined_combo8".
    /// </summary>
    public const string word_lined_combo = "word_lined_combo";
    public const string word_lined_combo1 = "word_lined_combo1";
    public const string word_lined_combo2 = "word_lined_combo2";

    public const string word_lined_combo3 = "word_lined_combo3";
    public const string word_lined_combo4 = "word_lined_combo4";

    public const string word_lined_combo5 = "word_lined_combo5";
    public const string word_lined_combo6 = "word_lined_combo6";
    public const string word_lined_combo7 = "word_lined_combo7";

    public const string word_wrong = "word_wrong";
    public const string word_repeat = "word_repeat";
    public const string game = "game";
    public const string map = "map";


    public const string MusicButton = "MusicButton";
    public const string MusicImage = "MusicImage";
    public const string SmallBellImage = "SmallBellImage";
    public const string AudioButton = "AudioButton";
    public const string SmallBellButton = "SmallBellButton";
    public const string AudioImage = "AudioImage";
    public const string StopLineImage = "StopLineImage";
    public const string TitleText = "TitleText";

    /// <summary>
    /// BackGroundBlack here and BackGourndBlack further down are two different strings. Code
    /// matching one will not match a name spelled like the other.
    /// </summary>
    public const string BackGroundBlack = "BackGroundBlack";
    public const string ShadowImage = "ShadowImage";
    public const string ClearText = "ClearText";
    public const string CoinImage = "CoinImage";

    #region 动画
    /// <summary>
    /// The Fire group pairs "rc", "tc" and "xh" with durations 0.333, 0.167 and 2.667, using the
    /// same state texts as the other groups.
    /// </summary>
    public const string FireAnimation = "FireAnimation";
    public const string FireRcAni = "rc";
    public const float FireRcAniDuration = 0.333f;
    public const string FireTcAni = "tc";
    public const float FireTcAniDuration = 0.167f;
    public const string FireXhAni = "xh";
    public const float FireXhAniDuration = 2.667f;

    /// <summary>
    /// The Victory states carry prefixes, "guanqia_" for the level set and "zhangjie_" for the
    /// section set, so unlike the bare texts they differ from each other. Both sets share the
    /// durations 0.333, 0.333 and 0.667.
    /// </summary>
    public const string VictoryAnimation = "VictoryAnimation";
    public const string VictoryLevelRcAni = "guanqia_rc";
    public const float VictoryLevelRcAniDuration = 0.333f;
    public const string VictoryLevelTcAni = "guanqia_tc";
    public const float VictoryLevelTcAniDuration = 0.333f;
    /// <summary>
    /// Its duration constant is VictoryLevelXhAniDuration, without the g, so search for both
    /// spellings when changing this pair; the section pair follows the same pattern.
    /// </summary>
    public const string VictoryLevelXhgAni = "guanqia_xh";
    public const float VictoryLevelXhAniDuration = 0.667f;
    public const string VictorySectionRcAni = "zhangjie_rc";
    public const float VictorySectionRcAniDuration = 0.333f;
    public const string VictorySectionTcAni = "zhangjie_tc";
    public const float VictorySectionTcAniDuration = 0.333f;
    public const string VictorySectionXhgAni = "zhangjie_xh";
    public const float VictorySectionXhAniDuration = 0.667f;

    public const string amazing = "amazing";
    public const string excellent = "excellent";
    public const string marvelous = "marvelous";
    public const string well_done = "well_done";


    #endregion


    public const string Package = "Package";

    public const string PanelImage = "PanelImage";

    /// <summary>
    /// The ExtraWord animation uses "dj" for its click state, the same text as FingerAniDj, along
    /// with the shared "rc", "tc" and "xh". No durations are declared for this group.
    /// </summary>
    public const string ExtraWordAnimation = "ExtraWordAnimation";
    public const string ExtraWordButton = "ExtraWordButton";
    public const string ExtraWordsText = "ExtraWordsText";
    public const string EwClick = "dj";
    public const string EwRc = "rc";
    public const string EwTc = "tc";
    public const string EwXh = "xh";

    public const string HelpButton = "HelpButton";
    public const string CloseButton = "CloseButton";
    public const string ClaimButton = "ClaimButton";
    public const string ResultText = "ResultText";
    public const string FoundText = "FoundText";

    public const string CollectionBgImage = "CollectionBgImage";
    public const string Image = "Image";
    public const string DrText = "DrText";
    public const string JackText = "JackText";

    public const string LevelScrollRect = "LevelScrollRect";

    public const string Return = "Return";

    /// <summary>
    /// scaler and the tutorial-region Scaler both hold "Scaler". C# treats the identifiers as
    /// distinct members because of their case, but their values are equal.
    /// </summary>
    public const string scaler = "Scaler";
    public const string ClipImage  = "ClipImage";
    public const string DailyRewardHeadBg = "DailyRewardHeadBg";

    public const string CoinShopLRImage = "CoinShopLRImage";
    public const string CoinShopLLImage = "CoinShopLLImage";
    public const string CoinShopHeadBg = "CoinShopHeadBg";
    public const string CoinShopText = "CoinShopText";

    public const string HeadBgImage = "HeadBgImage";
    public const string ThemeClearHeadBg = "ThemeClearHeadBg";
    public const string SettingsHeadBg = "SettingsHeadBg";
    public const string LowerRightImage = "LowerRightImage";
    public const string BackGround = "BackGround";

    #region 动画
    public const string SectionFireAnimation = "SectionFireAnimation";
    public const string SectionFireRc = "rc";
    #endregion



    /// <summary>
    /// Like the ExtraWord and Finger groups, the Loading group declares only state texts, with no
    /// durations.
    /// </summary>
    public const string LoadingAnimation = "LoadingAnimation";
    public const string LoadingRc = "rc";
    public const string LoadingXh = "xh";
    public const string LoadingTc = "tc";

    public const string CollectionImage = "CollectionImage";
    public const string SectionImage = "SectionImage";

    /// <summary>
    /// The Solved keys come in index-and-name pairs, one pair for each tier of the chapter, section
    /// and level hierarchy that ResourceManager also walks.
    /// </summary>
    public const string SolvedChapterIndex = "SolvedChapterIndex";
    public const string SolvedChapterName = "SolvedChapterName";

    public const string SolvedSectionIndex = "SolvedSectionIndex";
    public const string SolvedSectionName = "SolvedSectionName";

    public const string SolvedLevelIndex = "SolvedLevelIndex";
    public const string SolvedLevelName = "SolvedLevelName";

    public const string CoinShopScrollRect = "CoinShopScrollRect";
    public const string Scrollbar = "Scrollbar";
    public const string CoinShopImage = "CoinShopImage";
    public const string CoinBoxButton = "CoinBoxButton";
    public const string BackGourndBlack = "BackGourndBlack";
    public const string Canvas = "Canvas";
    public const string FoundImage = "FoundImage";

    public const string ShuffleButtonBackGround = "ShuffleButtonBackGround";
    public const string HintButtonBackGround = "HintButtonBackGround";
    public const string ShuffleImage = "ShuffleImage";
    public const string BgImage = "BgImage";
    public const string RewardImage = "RewardImage";

    public const string ScrollView = "ScrollView";
    public const string Viewport = "Viewport";
    public const string Content = "Content";
    /// <summary>
    /// ResutlText is a different string from ResultText above: two letters are swapped, so each
    /// matches only its own spelling.
    /// </summary>
    public const string ResutlText = "ResutlText";
    public const string PausedButton = "PausedButton";

    public const string DeleteAds = "DeleteAds";
    public const string SettingButton = "SettingButton";
    public const string ThemesButton = "ThemesButton";
    public const string RateButton = "RateButton";
    public const string GoHomeButton = "GoHomeButton";
    public const string AskFriendButton = "AskFriendButton";
    public const string QuitButton = "QuitButton";

    public const string CoinButton = "CoinButton";

    /// <summary>
    /// BgImage1 to BgImage6 share the stem of BgImage. Appending 1 through 6 to BgImage reproduces
    /// them; 0 or 7 gives a name not listed here.
    /// </summary>
    public const string BgImage1 = "BgImage1";
    public const string BgImage2 = "BgImage2";
    public const string BgImage3 = "BgImage3";
    public const string BgImage4 = "BgImage4";
    public const string BgImage5 = "BgImage5";
    public const string BgImage6 = "BgImage6";

    public const string isNG = "isNG";

    public const string ShadeImage = "ShadeImage";
    public const string CircularImage = "CircularImage";
    public const string TopImage = "TopImage";
    public const string MiddleImage = "MiddleImage";
    public const string wordEmpty = "wordEmpty";

    public const string FingerAnimation = "FingerAnimation";
    public const string FingerAniRc = "rc";
    public const string FingerAniTc = "tc";
    public const string FingerAniXh = "xh";
    public const string FingerAniDj = "dj";
    public const string HintImage = "HintImage";
    public const string LegText = "LegText";
    public const string GelText = "GelText";
    public const string isExtraWord = "isExtraWord";
    public const string isButterfly = "isButterfly";
    public const string isStar = "isStar";
    public const string ExtraWordImage = "ExtraWordImage";
    public const string BigImage = "BigImage";
    public const string EwText = "EwText";
    public const string BfText = "BfText";
    public const string StarText = "StarText";
    public const string SelectedWordsRawImageBg = "SelectedWordsRawImageBg";
    public const string SelectedWordsRawImage = "SelectedWordsRawImage";

    public const string Hint2Image = "Hint2Image";

    public const string OkButton = "OkButton";
    public const string OkBfButton = "OkBfButton";

    #region 教程
    public const string HtpCanvas = "HtpCanvas";
    public const string HelpCanvas = "HelpCanvas";
    public const string EWCanvas = "EWCanvas";
    public const string DailyRewardCanvas = "DailyRewardCanvas";
    public const string CupCanvas = "CupCanvas";
    public const string DisImage1 = "DisImage1";
    public const string DisImage2 = "DisImage2";
    public const string DisImage3 = "DisImage3";
    public const string DisImage4 = "DisImage4";
    public const string GoButton = "GoButton";
    public const string BackButton = "BackButton";
    public const string GoImage = "GoImage";
    public const string BackImage = "BackImage";
    public const string Scaler = "Scaler";
    public const string HtpButton = "HtpButton";
    public const string EwButton = "EwButton";
    #endregion

    public const string year = "year";
    public const string month = "month";
    public const string day = "day";
    public const string runningDays = "runningDays";


    public const string DailyButton = "DailyButton";
    public const string DailyAds = "DailyAds";
    public const string DayImage = "DayImage";
    /// <summary>
    /// DayText and dayText differ only in the case of the first letter, and are distinct both as
    /// members and as values.
    /// </summary>
    public const string DayText = "DayText";
    public const string dayText = "dayText";

    public const string IsNewPlay = "IsNewPlay";
    public const string OK = "OK";
    public const string isFull = "isFull";

    public const string HintAnimation = "HintAnimation";
    /// <summary>
    /// HintAniRc is upper-case "RC", unlike the lower-case "rc" of the other groups, so the two do
    /// not match in a case-sensitive comparison.
    /// </summary>
    public const string HintAniRc = "RC";
    /// <summary>
    /// HintNone holds "&lt;None&gt;", angle brackets included, so compare against this constant
    /// rather than retyping the text.
    /// </summary>
    public const string HintNone = "<None>";

    public const string LightAni = "LightAnimation";
    public const string LightAniBZ = "BZ";

    public const string Show = "Show";
    public const string Close = "Close";

    public const string isNotification = "isNotification";

    /// <summary>
    /// EASTER, easter and Easter are three different strings that differ only by case.
    /// </summary>
    public const string EASTER = "EASTER";
    public const string CLASSIC = "CLASSIC";

    /// <summary>
    /// Comingsoon and NotEmptySolved are the only values here that contain a space.
    /// </summary>
    public const string Comingsoon = "Coming soon";
    public const string ThemesSquare = "ThemesSquare";
    public const string ThemesImage = "ThemesImage";

    public const string ThemesHeadBg = "ThemesHeadBg";
    public const string ThemesBgButton = "ThemesBgButton";
    public const string ThemesCsButton = "ThemesCsButton";
    public const string ThemesTitleText = "ThemesTitleText";
    public const string ThemesState = "ThemesState";
    public const string ThemeClearButton = "ThemeClearButton";
    public const string ShareButton = "ShareButton";
    public const string ThemeClearText = "ThemeClearText";
    public const string flowerImage = "flowerImage";


    public const string Logo = "Logo";

    public const string original = "original";

    public const string easter = "easter";
    public const string Easter = "Easter";

    public const string LoadCanvas = "LoadCanvas";
    public const string Loading = "Loading";

    public const string dateTime = "dateTime";

    public const string Count = "Count";

    public const string CoinText1 = "CoinText1";

    #region 三个金币
    public const string AdsImage = "AdsImage";

    public const string statusDisposablePurchased = "statusDisposablePurchased";
    public const string fiveLevelStartTime = "fiveLevelStartTime";
    public const string fiveLevelTimeStamp = "fiveLevelTimeStamp";
    /// <summary>
    /// The value is "tripleCoinRewardStartTime", without the l in the identifier. Anything stored
    /// or compared uses the value.
    /// </summary>
    public const string tripleCoinlRewardStartTime = "tripleCoinRewardStartTime";
    public const string runningFiveLevels = "runningFiveLevels";
    public const string CountDown = "CountDown";
    public const string Time = "Time";

    public const string Stars = "Stars";
    public const string Gift = "Gift";
    public const string TripleGoldImage = "TripleGoldImage";

    #endregion


}
