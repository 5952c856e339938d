/*
 * Runs one crossword level. It loads the level's grid and any saved progress, builds one square
 * per cell, and finds the words by scanning runs of letters across and down. It then judges each
 * submitted word. OnEnable sets everything up, and its call order matters: later steps read the
 * head-word dictionaries, star lists and butterfly seat lists that earlier steps fill or trim. A
 * correct word goes through FillAndSaveAndRemoveMap, which updates those shared collections, saves
 * progress to PlayerPrefs under keys built from the level indices, and animates the letters. When
 * no cells are left to find, Update starts the win sequence: delayed tweens, coin rewards, ad
 * buttons, then the next level or the chapter map.
 */
using DG.Tweening;
using Spine;
using Spine.Unity;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using TinyAPI;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Outcome of the last submitted word. ExcuteSelectedResult resets it to Error.
/// FillAndSaveAndRemoveMap sets Repeat when the word was entered before and Correct when it places
/// a grid word. AddExtraWord can then set Extra for a dictionary word that is not in the grid.
/// </summary>
public enum SelectedResult
{
    Error,
    Invalid,
    Correct,
    Repeat,
    Extra
}

public class CreateGameLevel : MonoBehaviour
{
    #region Instance
    private static CreateGameLevel _instance;
    /// <summary>
    /// Fetched from PlayUIManager's _CreateGameLevel on first read and cached afterwards, so
    /// PlayUIManager.Instance must already exist when any caller first uses this property.
    /// </summary>
    public static CreateGameLevel Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = PlayUIManager.Instance._CreateGameLevel;
            }
            return _instance;
        }
    }
    #endregion

    [HideInInspector]
    public GameLevel dataInfo;
    [HideInInspector]
    public GameObject CrosswordAreaPanel;
    [HideInInspector]
    public GameObject AreaPanel;

    /// <summary>
    /// How far the crossword panel drops during WinAnimation; it is subtracted from
    /// CrosswordAreaImagePositionY, and ExitAnimation, OnShowMap and OnReturn tween it back to the
    /// unshifted value.
    /// </summary>
    private float AreaOffsetY = 207f;
    private float AreaPanelWidth;
    private float AreaPanelHeight;

    public float squareWidth = default;

    /// <summary>
    /// Together with FixedCoefficient this gives the grid spacing in ChangeToSpacing: 10 minus
    /// 3.33333 per row, never below 1.
    /// </summary>
    private const float Ratio = 3.33333f;
    private const float FixedCoefficient = 10f;

    private float winDuration = 0.4f;
    private float hintAniWidth = 260f;
    private float bottomBorderOffset = 300f;
    private float squareDuration = 0.5f;
    private float mapWaitTimer = 0.2f;

    /// <summary>
    /// Head-word maps. The key is the grid index of a word's first letter. The value holds the
    /// letters read down (vertical map) or across (horizontal map). CheckVertical and
    /// CheckHorizontal fill them, ValidheadWord drops one-letter runs, and an entry is removed once
    /// its word is found. From then on they hold only unsolved words, which is why many methods
    /// must run before RemoveHeadWordIndex.
    /// </summary>
    public Dictionary<int, StringBuilder> headWordVerticaIndex = new Dictionary<int, StringBuilder>();
    public Dictionary<int, StringBuilder> headWordHorizontalIndex = new Dictionary<int, StringBuilder>();

    [HideInInspector]
    public List<GameObject> map = new List<GameObject>();
    /// <summary>
    /// Grid indices of letter cells not yet revealed. InitValidWord fills it and RemoveCheckWords
    /// shrinks it; CheckGameOver marks the level passed when it becomes empty.
    /// </summary>
    private List<int> checkWords = new List<int>();
    [HideInInspector]
    public List<GameObject> aniMap = new List<GameObject>();
    [HideInInspector]
    public List<GameObject> aniWords = new List<GameObject>();
    /// <summary>
    /// Squares keyed by grid index that show a star background or a filled letter; LoadMap,
    /// FillLetter and InitHintWord add to it.
    /// </summary>
    public Dictionary<int, GameObject> aniJumpMap = new Dictionary<int, GameObject>();

    [HideInInspector]
    public GameObject[] words;
    [HideInInspector]
    public string SelectedWord = string.Empty;
    [HideInInspector]
    public Dictionary<int, string> SelectedVerticaWord = new Dictionary<int, string>();
    [HideInInspector]
    public Dictionary<int, string> SelectedHorizontalWord = new Dictionary<int, string>();
    [HideInInspector]
    public List<string> SelectedWords = new List<string>();

    [HideInInspector]
    public bool isValidSelectedWords = false;
    [HideInInspector]
    public bool isPassGame = false;
    [HideInInspector]
    public bool isPass = false;

    public SelectedResult SelectedResult = SelectedResult.Error;
    [HideInInspector]
    public StartingMode mode = StartingMode.Current;

    private float time = 0.3f;
    private float m_Scale = 1f;
    private float flyGoldTimer = 0.8f;

    [HideInInspector]
    public int butterflySeat = -1;
    /// <summary>
    /// True until ExcuteButterflyMove has built the seat lists and InitButterfly has spawned the
    /// butterfly; while true, ExcuteButterflyMove picks a seat but plays no move animation.
    /// </summary>
    private bool isInitButterSeat = true;
    /// <summary>
    /// True makes the butterfly walk down through butterflyVertica; false makes it walk right
    /// through butterflyHorizontal.
    /// </summary>
    private bool isButterflyVerOrHor = false;
    /// <summary>
    /// One list per unsolved word, holding the grid cells that word covers. Revealed and hinted
    /// cells are taken out, and a list is dropped once empty. These are the only cells the
    /// butterfly may land on.
    /// </summary>
    private List<List<int>> butterflyVertica = new List<List<int>>();
    private List<List<int>> butterflyHorizontal = new List<List<int>>();

    /// <summary>
    /// Butterfly flight speeds in units per second; durations are distance divided by speed, so
    /// farther targets take longer rather than moving faster.
    /// </summary>
    private float butterflySpeed = 200f;
    private float butterflyEnSpeed = 300f;
    /// <summary>
    /// Size the butterfly art is scaled against: GetButterflyScale returns squareWidth / 150, and
    /// HintButterfly uses it to place the shrunk butterfly in a cell corner.
    /// </summary>
    private float bufferflySize = 150f;

    public AnimationCurve curve;
    public AnimationCurve amCurve;
    public AnimationCurve reCurve;
    public AnimationCurve FlyGoldCurve;
    public AnimationCurve loop;

    public bool isKeep = true;
    public bool isButterflyShift = true;
    public AnimationCurve aniBbShowCurve;
    public AnimationCurve aniBbHideCurve;
    public float CrosswordAreaImagePositionY;
    private float delayTimeStar;
    /// <summary>
    /// Set by FillAndSaveAndRemoveMap when the word just found covers the butterfly's seat;
    /// ExcuteButterflyMove then plays the catch or death animation instead of a plain move.
    /// </summary>
    private bool isOnBufferfly = false;
    [HideInInspector]
    public GameObject butterflyAni;
    [HideInInspector]
    public GameObject lastbutterflyAni;
    private int lastbutterflySeat = -1;

    [HideInInspector]
    public List<int> hintWordSeat = new List<int>();
    [HideInInspector]
    public List<int> hintWordAni = new List<int>();
    private int hintIndex = -1;
    private float wordScaleAmplify = 1.5f;
    private float scaleDuration = 1f;
    private float pathDuration = 1f;

    public int chapterIndex;
    public int sectionIndex;
    public int levelIndex;
    /// <summary>
    /// Last valid level index in the current section and last section index, read in InitLevel;
    /// GetNextLevel compares against them to decide where the next level is.
    /// </summary>
    private int levelMaxIndex = -1;
    private int SectionMaxIndex = -1;
    private GameObject CountDown;
    [HideInInspector]
    public bool isLevelMax = false;
    [HideInInspector]
    public bool isSectionMax = false;
    private GameObject scaler;

    [SerializeField]
    private Image _starsFrame;
    [SerializeField]
    private Image[] _stars;
    [SerializeField]
    private Vector3 _giftPosFrom;
    [SerializeField]
    private Vector3 _giftPosTo;
    [SerializeField]
    private AnimationCurve _giftGroundCurve;
    /// <summary>
    /// Fully transparent colour assigned to the star frame before it fades in, so the fade starts
    /// from invisible.
    /// </summary>
    private static readonly Color _colorAlpha = new Color32(31, 69, 76, 0);
    [SerializeField]
    private Sprite _coinNormal;
    [SerializeField]
    private Sprite _coin3x;
    private GameObject Gift;
    private GameObject TripleGoldImage;

    private GameObject bottomBorder;
    private float bottomBorderPostionY;
    private GameObject pieImage;
    private GameObject robImage;
    private GameObject CrosswordAreaImage;
    private GameObject ShuffleCenterPostion;
    private GameObject NextButton;
    private GameObject AdsButton;
    private GameObject GoldAdsButton;
    private GameObject SectionCoinImage;
    [SerializeField]
    private Image _coin3xHint;

    private GameObject ShuffleButtonBackGround;
    private GameObject HintButtonBackGround;

    private GameObject fireAni;
    private GameObject VictoryAni;

    /// <summary>
    /// PlayerPrefs keys for this level, all built in InitLevel from levelKey plus a suffix; each
    /// stores an underscore-joined list or a single value.
    /// </summary>
    private string levelKey;
    private string mapH;
    private string mapV;
    private string extraWords;
    private string hintWords;
    private string starCompleteKey;
    private string stateKey;

    public bool isCurrent = false;

    /// <summary>
    /// Position in a guide answer reached so far by chooseState; each matching letter advances it
    /// by one.
    /// </summary>
    public int selecteIndex = 0;
    private bool isButterflyfall = false;
    private bool isButterDie = false;
    private bool isPlayWinAni = false;
    private bool isNextLock = false;
    /// <summary>
    /// Level state as read at load time; SquareAniCoroutine compares it to notSolved so replays of
    /// a solved level skip waiting for the butterfly.
    /// </summary>
    private State recordState = State.notSolved;
    /// <summary>
    /// CupCount counts passed levels beyond the configured chapter/section; WinAnimation shows the
    /// cup panel once it exceeds 2, at most once per day and three times in total.
    /// </summary>
    private int CupCharpterIndex = 0;
    private int CupSectionIndex = 1;
    private int CupCount = 0;
    /// <summary>
    /// Set by LevelIsNew at the start of EnterTheNextLevel; TripleActive only adds a star to the
    /// five-level streak when it is true.
    /// </summary>
    private bool NewLevel = false;

    [SerializeField]
    private Sprite enableStar;

    /// <summary>
    /// Wins counted since the gold-ad button last appeared; WinAnimation compares it with the
    /// configured delay and resets it to 0 when the button is shown.
    /// </summary>
    private int CheckAdsTimes = 0;
    [HideInInspector]
    public int playTimes = 0;
    /// <summary>
    /// Guards OnGoldAdsButtonClick so one appearance of the button starts only one ad request.
    /// </summary>
    private bool isGoldAdsClicked = false;

    [SerializeField]
    private GameObject spinCanvas;
    [SerializeField]
    private GameObject ButtonSpin;

    [SerializeField]
    private GameObject Dic_tag;
    [SerializeField]
    private GameObject Dic_Button, Dic_Prefab;
    [SerializeField]
    private Material Material_Shine;

    // Use this for initialization
    void Start()
    {
        // Each scene object is looked up by name under PlayUIManager's transform only if not
        // cached yet, so Start can run safely after fields were set elsewhere.
        if (CrosswordAreaImage == null)
        {
            CrosswordAreaImage = PlayUIManager.Instance.transform.Find("CrosswordAreaImage").gameObject;
            // Resting Y of the crossword panel; the win animation shifts it down by AreaOffsetY
            // and the exit and replay paths tween it back here.
            CrosswordAreaImagePositionY = -458f;
        }
        if (ShuffleCenterPostion == null)
        {
            ShuffleCenterPostion = PlayUIManager.Instance.transform.Find("ShuffleCenterPostion").gameObject;
            // Only at exactly 1536 by 2048 pixels is the letter wheel anchor moved; other
            // resolutions keep the prefab's position.
            if (Screen.width == 1536 && Screen.height == 2048)
            {
                ShuffleCenterPostion.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, 242);
            }
        }
        if (NextButton == null)
        {
            NextButton = PlayUIManager.Instance.transform.Find("NextButton").gameObject;
        }
        if (SectionCoinImage == null)
        {
            SectionCoinImage = PlayUIManager.Instance.transform.Find("SectionCoinImage").gameObject;
        }
        if (AdsButton == null)
        {
            AdsButton = PlayUIManager.Instance.transform.Find("AdsButton").gameObject;
        }
        if (GoldAdsButton == null)
        {
            GoldAdsButton = PlayUIManager.Instance.transform.Find("GoldAdsButton").gameObject;
        }

        if (CountDown == null)
        {
            CountDown = PlayUIManager.Instance.transform.Find("CountDown").gameObject;
        }
        if (Gift == null)
        {
            Gift = PlayUIManager.Instance.transform.Find("Gift").gameObject;
        }
        if (TripleGoldImage == null)
        {
            TripleGoldImage = PlayUIManager.Instance.transform.Find("TripleGoldImage").gameObject;
        }
    }

    /// <summary>
    /// Builds the level from scratch each time the object is enabled; Display calls it again to
    /// load the next level in place.
    /// </summary>
    private void OnEnable()
    {
        CrosswordAreaPanel = transform.Find("CrosswordAreaImage").gameObject;
        AreaPanel = CrosswordAreaPanel.transform.Find("AreaImage").gameObject;
        // ClearLevel must run first: it destroys the old squares, resets the panel size that
        // InitMap reads back, and empties every list that the steps below append to.
        ClearLevel();
        MonoSingleton<WordsManager>.Instance.isLock = false;
        EnableAnimation();
        InitMap();
        // Must come before LoadMap, which marks map-star squares by checking WordMapStar, and
        // before any step that pairs WordStar and WordMapStar by position.
        SortWordMapStar();
        LoadMap();
        // The head-word dictionaries built here are read by every later step.
        // LoadSaveMapAndAddExistingWords comes last because it removes the saved words from them.
        CheckVertical();
        ValidheadWord(headWordVerticaIndex);
        CheckHorizontal();
        ValidheadWord(headWordHorizontalIndex);
        // RemoveCheckWords indexes the head-word dictionaries directly, so every saved head index
        // must still be present when this runs.
        InitValidWord();
        InitRemoveWordMapStar();
        // First call: builds the butterfly seat lists and picks a seat without animating;
        // InitButterfly in OnRenderObject then spawns the butterfly and flies it there.
        ExcuteButterflyMove();
        FillWordMapStar();
        InitHintCollection();
        LoadSaveMapAndAddExistingWords();
        AddExtraToSelectedWords();
    }

    /// <summary>
    /// Looks up the bottom bar buttons by name on first use, then toggles common UI clicks and the
    /// shuffle, hint and bottle buttons together.
    /// </summary>
    public void SetButtonEnable(bool enable)
    {
        if (bottomBorder == null)
        {
            bottomBorder = transform.Find("bottomBorder").gameObject;
        }
        if (ShuffleButtonBackGround == null)
        {
            ShuffleButtonBackGround = bottomBorder.transform.Find("ShuffleButtonBackGround").gameObject;
        }
        if (HintButtonBackGround == null)
        {
            HintButtonBackGround = bottomBorder.transform.Find("HintButtonBackGround").gameObject;
        }

        CommonUIManager.Instance.EnableClick(enable);
        ShuffleButtonBackGround.GetComponent<Button>().enabled = enable;
        HintButtonBackGround.GetComponent<Button>().enabled = enable;
        PlayUIManager.Instance.bottle.GetComponent<Button>().enabled = enable;
        // Disabling also hides the shuffle background image and clears the hint button's onGui
        // handlers; enabling only shows the image again.
        if (!enable)
        {
            ShuffleButtonBackGround.GetComponent<Image>().enabled = enable;
            HintButtonBackGround.gameObject.onGui().Clear();
        }
        else
        {
            ShuffleButtonBackGround.GetComponent<Image>().enabled = enable;
        }
    }

    /// <summary>
    /// True only while the first novice guide has not been completed and the current chapter,
    /// section and level equal the guide's configured level.
    /// </summary>
    public bool IsNG()
    {
        if (!MonoSingleton<NoviceGuidance>.Instance.isNG && chapterIndex == MonoSingleton<NoviceGuidance>.Instance.NgChapterIndex && sectionIndex == MonoSingleton<NoviceGuidance>.Instance.NgSectionIndex && levelIndex == MonoSingleton<NoviceGuidance>.Instance.NgLevelIndex)
        {
            return true;
        }
        return false;
    }

    public bool IsStar()
    {
        if (!MonoSingleton<NoviceGuidance>.Instance.isStar && chapterIndex == MonoSingleton<NoviceGuidance>.Instance.StartChapterIndex && sectionIndex == MonoSingleton<NoviceGuidance>.Instance.StartSectionIndex && levelIndex == MonoSingleton<NoviceGuidance>.Instance.StartLevelIndex)
        {
            return true;
        }
        return false;
    }

    public bool IsExtraWord()
    {
        // Unlike the other guide checks, this one also needs a non-empty ExtraWordAnswer, so an
        // unset answer never activates the extra-word guide.
        if (!MonoSingleton<NoviceGuidance>.Instance.isExtraWord && chapterIndex == MonoSingleton<NoviceGuidance>.Instance.EwChapterIndex && sectionIndex == MonoSingleton<NoviceGuidance>.Instance.EwSectionIndex && levelIndex == MonoSingleton<NoviceGuidance>.Instance.EwLevelIndex && !string.IsNullOrEmpty(ShadeUIManager.Instance.ExtraWordAnswer))
        {
            return true;
        }
        return false;
    }

    public bool IsButterflyGuide()
    {
        if (!MonoSingleton<NoviceGuidance>.Instance.isButterfly && chapterIndex == MonoSingleton<NoviceGuidance>.Instance.BfChapterIndex && sectionIndex == MonoSingleton<NoviceGuidance>.Instance.BfSectionIndex && levelIndex == MonoSingleton<NoviceGuidance>.Instance.BfLevelIndex)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Used during guides: when func allows it, compares the tapped tile's letter, ignoring case,
    /// with answer[selecteIndex]. On a match it advances selecteIndex so the next tap is checked
    /// against the next letter. Example: answer "LEG" with selecteIndex 1 accepts only an E tile,
    /// and the index then becomes 2.
    /// </summary>
    public bool chooseState(Func<bool> func, string answer, GameObject go)
    {
        bool isMatch = false;
        if (func())
        {
            isMatch = go.GetComponent<Picture>().ImageName.ToUpper() == answer[selecteIndex].ToString().ToUpper();
            if (isMatch)
            {
                selecteIndex += 1;
            }
        }
        return isMatch;
    }

    /// <summary>
    /// Kills every DOTween tween targeting the cell's Word image, which stops the looping hint
    /// colour animation; the index overload looks the square up in map.
    /// </summary>
    public void HintWordAniStop(int index)
    {
        Image image = map[index].transform.Find("Word").GetComponent<Image>();
        DOTween.Kill(image,false);
    }

    public void HintWordAniStop(GameObject go)
    {
        Image image = go.transform.Find("Word").GetComponent<Image>();
        DOTween.Kill(image,false);
    }

    /// <summary>
    /// Loops the Word image's colour toward white at alpha 179 of 255, using the loop curve. The
    /// cycle length is random between 2 and 4 seconds, so several hint cells do not pulse in step.
    /// </summary>
    public void HintWordAnimation(int index)
    {
        float duration = UnityEngine.Random.Range(2f, 4f);
        Image image = map[index].transform.Find("Word").GetComponent<Image>();
        image.DOColor(new Color32(255, 255, 255, 179), duration).SetLoops(-1).SetEase(loop);
    }

    public void HintWordAnimation(GameObject go)
    {
        float duration = UnityEngine.Random.Range(2f, 4f);
        Image image = go.transform.Find("Word").GetComponent<Image>();
        image.DOColor(new Color32(255, 255, 255, 179), duration).SetLoops(-1).SetEase(loop);
    }

    /// <summary>
    /// Fills checkWords with every non-blank cell. For an unsolved level it then drops the cells of
    /// words already saved, and the star cells if the star word is complete, so CheckGameOver sees
    /// only what is left.
    /// </summary>
    private void InitValidWord()
    {
        for (int i = 0; i < dataInfo.X * dataInfo.Y; i++)
        {
            if (dataInfo.Map[i].Trim() != string.Empty)
            {
                checkWords.Add(i);
            }
        }
        // For a level whose saved state is not notSolved, checkWords keeps every letter cell.
        if (dataInfo.State == State.notSolved)
        {
            foreach (var item in dataInfo.MapHorizontalHeadIndex)
            {
                RemoveCheckWords(item, false);
            }
            foreach (var item in dataInfo.MapVerticalHeadIndex)
            {
                RemoveCheckWords(item, true);
            }

            if (dataInfo.IsStarComplete)
            {
                foreach (var item in dataInfo.WordStar)
                {
                    checkWords.Remove(item);
                }
            }
        }
    }

    /// <summary>
    /// Resets all per-level state before a rebuild. It destroys squares and letter tiles, returns
    /// the butterfly to the pool, sets the panel back to 564 by 489 (the size InitMap divides into
    /// cells), and clears lists, flags and keys.
    /// </summary>
    private void ClearLevel()
    {
        if (AreaPanel != null)
        {
            var squares = AreaPanel.transform.GetComponentsInChildren<Square>();
            for (int i = 0; i < squares.Length; i++)
            {
                Destroy(squares[i].gameObject);
            }
            // InitMap reads this size back to compute square size, so without this reset each
            // rebuild would start from the previous level's shrunk panel.
            AreaPanel.GetComponent<RectTransform>().sizeDelta = new Vector2(564f, 489f);
        }

        if (butterflyAni != null)
        {
            MonoSingleton<GameObjectPool>.Instance.CollectObject(butterflyAni);
        }

        map.Clear();
        var temp = GetComponentsInChildren<Picture>();
        for (int i = 0; i < temp.Length; i++)
        {
            Destroy(temp[i].gameObject);
        }
        words = null;
        SelectedWord = string.Empty;
        SelectedWords.Clear();
        headWordVerticaIndex.Clear();
        headWordHorizontalIndex.Clear();
        map = new List<GameObject>();
        isValidSelectedWords = false;
        isPassGame = false;
        isValidSelectedWords = false;
        isButterflyVerOrHor = false;
        butterflyVertica.Clear();
        butterflyHorizontal.Clear();
        butterflySeat = -1;
        isInitButterSeat = true;
        hintWordSeat.Clear();
        isOnBufferfly = false;
        removeMapStar.Clear();
        butterflyAni = null;
        SelectedResult = SelectedResult.Error;
        // Indices go to -1 here and are read again from GameData in InitLevel, which OnEnable
        // calls right after.
        chapterIndex = -1;
        sectionIndex = -1;
        levelIndex = -1;
        levelMaxIndex = -1;
        SectionMaxIndex = -1;
        mode = StartingMode.Current;
        aniMap.Clear();
        aniJumpMap.Clear();
        checkWords.Clear();
        isLevelMax = false;
        isSectionMax = false;
        levelKey = string.Empty;
        mapH = string.Empty;
        mapV = string.Empty;
        extraWords = string.Empty;
        hintWords = string.Empty;
        isCurrent = false;
        hintWordAni = new List<int>();
        aniWords.Clear();
        isButterflyfall = false;
        isButterDie = false;
        isPlayWinAni = false;
        isKeep = true;
        isNextLock = false;
        aniWordMapStars = new Dictionary<int, GameObject>();
    }

    /// <summary>
    /// Adds previously found extra words to SelectedWords so entering one again counts as a repeat,
    /// not as a new extra word.
    /// </summary>
    private void AddExtraToSelectedWords()
    {
        IList<string> extra = dataInfo.ExtraWords;
        for (int i = 0; i < extra.Count; i++)
        {
            AddSelectedWors(extra[i]);
        }
    }

    /// <summary>
    /// 让Star单词和 WordMapStar对应
    /// </summary>
    private void SortWordMapStar()
    {
        List<int> temp = new List<int>();
        foreach (var starIndex in dataInfo.WordStar)
        {
            foreach (var mapStarIndex in dataInfo.WordMapStar)
            {
                if (dataInfo.Map[starIndex] == dataInfo.Map[mapStarIndex])
                {
                    temp.Add(mapStarIndex);
                    break;
                }
            }
        }
        dataInfo.WordMapStar.Clear();
        dataInfo.WordMapStar.AddRange(temp);
    }

    /// <summary>
    /// Places a faint hint letter on each saved hint cell within range of map and registers it in
    /// aniJumpMap.
    /// </summary>
    private void InitHintWord()
    {
        foreach (var index in dataInfo.hintWordIndex)
        {
            if (index < map.Count)
            {
                CreateHintWord(map[index], "Empty", dataInfo.Map[index], 0f);
                aniJumpMap[index] = map[index];
            }
        }
    }

    /// <summary>
    /// Positions in WordMapStar (not grid indices) whose cells are already covered by a found word;
    /// the star fly animation and FillEmptyLetter skip these positions.
    /// </summary>
    List<int> removeMapStar = new List<int>();
    /// <summary>
    /// On a fresh or in-progress level, records which map-star positions are already covered by
    /// saved words, so the star letters are not flown onto them again.
    /// </summary>
    private void InitRemoveWordMapStar()
    {

        if (dataInfo.State != State.notSolved)
        {
            return;
        }
        foreach (var mapIndex in dataInfo.MapVerticalHeadIndex)
        {
            RemoveMapStar(mapIndex, true);
        }

        foreach (var mapIndex in dataInfo.MapHorizontalHeadIndex)
        {
            RemoveMapStar(mapIndex, false);
        }
    }

    /// <summary>
    /// Entry point for judging SelectedWord. Both the guard flag and the result are reset before
    /// any work. FillAndSaveAndRemoveMap handles grid words and repeats, then AddExtraWord handles
    /// dictionary words. If that left the level passed, input is locked and progress moves on.
    /// </summary>
    public void ExcuteSelectedResult()
    {
        if (!isValidSelectedWords ||
            SelectedWord == string.Empty)
        {
            return;
        }

        isValidSelectedWords = false;
        SelectedResult = SelectedResult.Error;
        FillAndSaveAndRemoveMap();
        AddExtraWord();

        if (isPassGame)
        {
            MonoSingleton<WordsManager>.Instance.isLock = true;
            EnterTheNextLevel();
        }
    }

    /// <summary>
    /// NewLevel is computed before the early return and before SetSovledLv changes solvedLevel, so
    /// it reflects whether this level was the furthest one reached.
    /// </summary>
    private void EnterTheNextLevel()
    {
        NewLevel = LevelIsNew();
        if (!isPassGame)
        {
            return;
        }

        // These locals shadow the fields: they receive the next level's indices, while
        // CheckCurrentLevel and the field reads below still refer to the level just passed.
        int chapterIndex = -1;
        int sectionIndex = -1;
        int levelIndex = -1;
        bool isLast = false;
        GetNextLevel(ref chapterIndex, ref sectionIndex, ref levelIndex, ref isLast);
        if (isLast)
        {
            return;
        }
        MonoSingleton<GameData>.Instance.SetCurrentLv(chapterIndex, sectionIndex, levelIndex);
        // Only when this level is at or beyond the furthest solved position is progress written.
        // It marks this level solved, unlocks the next one in PlayerPrefs, and records the next
        // level as the new solved marker with its chapter, section and level names.
        if (CheckCurrentLevel())
        {
            isCurrent = true;
            dataInfo.State = State.solved;
            PlayerPrefs.SetString(stateKey, State.solved.ToString());

            GameLevel gameLevel = GetGameLevelInfo(chapterIndex, sectionIndex, levelIndex);
            if (gameLevel != null)
            {
                gameLevel.State = State.notSolved;
                // Same key scheme as InitLevel: digits run together when all three indices are
                // below 10 (0,1,2 gives "012"), otherwise underscores separate them (0,12,3 gives
                // "0_12_3").
                string nextLevelKey = string.Format(chapterIndex < 10 && sectionIndex < 10 && levelIndex < 10 ? "{0}{1}{2}" : "{0}_{1}_{2}", chapterIndex.ToString(), sectionIndex.ToString(), levelIndex.ToString());
                string tempState = string.Format("{0}{1}", nextLevelKey, "State");
                PlayerPrefs.SetString(tempState, State.notSolved.ToString());
            }

            string chapterName = MonoSingleton<GameData>.Instance.runtimeChapters[chapterIndex].chapter.ChapterName;
            string sectionName = MonoSingleton<GameData>.Instance.runtimeChapters[chapterIndex].chapter.Sections[sectionIndex];
            MonoSingleton<GameData>.Instance.SetSovledLv(chapterIndex, sectionIndex, levelIndex);
            MonoSingleton<GameData>.Instance.SetSovledChapterAndSectionName(chapterName, sectionName);

            string lvName = MonoSingleton<GameData>.Instance.runtimeChapters[chapterIndex].sections[sectionIndex].lvs[levelIndex].name;
            MonoSingleton<GameData>.Instance.SetSovledLvName(lvName);
        }
    }

    /// <summary>
    /// Steps to the next level in order. It moves to the next level in the section, else the first
    /// level of the next section, else the first level of the next chapter. isLevelMax and
    /// isSectionMax are set as boundaries are crossed. isLast stays true only past the final
    /// chapter, and then the outputs keep the caller's values.
    /// </summary>
    private void GetNextLevel(ref int nextChpaterIndex, ref int nextSectionIndex, ref int nextLevelIndex, ref bool isLast)
    {
        if (levelIndex < levelMaxIndex)
        {
            nextChpaterIndex = chapterIndex;
            nextSectionIndex = sectionIndex;
            nextLevelIndex = levelIndex + 1;
        }
        else if (levelIndex == levelMaxIndex)
        {
            isLevelMax = true;
            if (sectionIndex < SectionMaxIndex)
            {
                nextChpaterIndex = chapterIndex;
                nextSectionIndex = sectionIndex + 1;
                nextLevelIndex = 0;
            }
            else if (sectionIndex == SectionMaxIndex)
            {
                isSectionMax = true;
                if (chapterIndex < MonoSingleton<GameData>.Instance.runtimeChapters.Count - 1)
                {
                    nextChpaterIndex = chapterIndex + 1;
                    nextSectionIndex = 0;
                    nextLevelIndex = 0;
                }
                else
                {
                    isLast = true;
                }
            }
        }
    }

    /// <summary>
    /// Returns false as soon as the chapter, the section or the level index is below the matching
    /// index of solvedLevel; each is compared separately.
    /// </summary>
    private bool CheckCurrentLevel()
    {
        if (chapterIndex < MonoSingleton<GameData>.Instance.solvedLevel.ChapterIndex)
        {
            return false;
        }
        if (sectionIndex < MonoSingleton<GameData>.Instance.solvedLevel.SectionIndex)
        {
            return false;
        }
        if (levelIndex < MonoSingleton<GameData>.Instance.solvedLevel.LevelIndex)
        {
            return false;
        }
        return true;
    }

    /// <summary>
    /// Runs on every render, but InitButterfly does real work only while isInitButterSeat is true
    /// or the butterfly guide is waiting.
    /// </summary>
    private void OnRenderObject()
    {
        InitButterfly();
    }

    /// <summary>
    /// Spawns the butterfly once per level at an off-panel start and flies it to butterflySeat. It
    /// needs a butterfly level and a chosen seat. During the butterfly guide it instead adopts the
    /// guide's butterfly and seat once ShadeUIManager reports "OK".
    /// </summary>
    private void InitButterfly()
    {
        if (!dataInfo.IsButterfly)
        {
            return;
        }
        if (butterflySeat == -1)
        {
            return;
        }

        if (IsButterflyGuide())
        {
            if (ShadeUIManager.Instance.OKBf == "OK")
            {
                MonoSingleton<NoviceGuidance>.Instance.isButterfly = true;
                PlayerPrefs.SetInt("isButterfly", 1);
                // Takes the guide's seat and marks the butterfly as already landed, so the next
                // found word treats it as sitting still.
                butterflySeat = MonoSingleton<NoviceGuidance>.Instance.butterflyNgSeat;
                isInitButterSeat = false;
                isButterflyfall = true;
                butterflyAni = ShadeUIManager.Instance.butterflyAni;
            }
            return;
        }

        if (isInitButterSeat)
        {
            var prefab = (GameObject)ResourceManager.LoadObject(ResDir.PREFAB, "ButterflyAnimation");
            bool isnew = true;
            butterflyAni = MonoSingleton<GameObjectPool>.Instance.CreateObject(prefab, "Butterfly", Vector3.zero, Quaternion.identity, ref isnew);
            butterflyAni.GetComponent<SkeletonAnimation>().AnimationState.SetAnimation(0, "fei", true);
            // Parented three levels above the square so it is drawn over the grid and is not laid
            // out by the GridLayoutGroup.
            butterflyAni.transform.SetParent(map[butterflySeat].transform.parent.parent.parent);
            var scale = GetButterflyScale();
            butterflyAni.transform.localScale = new Vector3(scale, scale, scale);
            // Start positions are fixed per exact screen resolution; at any other resolution the
            // pooled object keeps its creation position of zero.
            if (Screen.width == 1080 && Screen.height == 1920)
            {
                int x = UnityEngine.Random.Range(1, 6) * 100;
                x = UnityEngine.Random.Range(0, 2) == 0 ? x : -x;
                butterflyAni.transform.position = new Vector3(-650f, 0f);
            }
            else if (Screen.width == 1536 && Screen.height == 2048)
            {
                int x = UnityEngine.Random.Range(1, 6) * 100;
                x = UnityEngine.Random.Range(0, 2) == 0 ? x : -x;
                butterflyAni.transform.position = new Vector3(-822f, 0f);
            }
            else if (Screen.width == 1440 && Screen.height == 2960)
            {
                int x = UnityEngine.Random.Range(1, 6) * 100;
                x = UnityEngine.Random.Range(0, 2) == 0 ? x : -x;
                butterflyAni.transform.position = new Vector3(-554f, 0f);
            }

            Vector3[] path = new Vector3[3];
            path[0] = butterflyAni.transform.position;
            var target = map[butterflySeat].transform.gameObject;
            // On a level's first spawn the end point is shifted down by 795 times the panel's
            // vertical scale. AdsCallBack clears isButterflyShift before the next level, so that
            // spawn flies straight to the seat, and this branch sets it back.
            if (isButterflyShift)
            {
                path[2] = target.transform.position + new Vector3(0f, -795f * GetComponent<RectTransform>().localScale.y, 0f);
            }
            else
            {
                path[2] = target.transform.position;
                isButterflyShift = true;
            }

            // The middle control point is the straight-line midpoint; with CatmullRom this gives a
            // smooth flight whose duration is distance / 300.
            path[1] = Vector3.Lerp(path[0], path[2], 0.5f);
            var distance = Vector3.Distance(path[0], path[2]);
            var time = distance / butterflyEnSpeed;
            AnimationPathButterfly(butterflyAni, path, time);
            isInitButterSeat = false;
        }
    }

    /// <summary>
    /// Picks the butterfly's next seat and animates it. It runs only on unsolved butterfly levels.
    /// On the first call it builds the seat lists, and when none exist the butterfly is marked dead
    /// at once so the win is not held back.
    /// </summary>
    private void ExcuteButterflyMove()
    {
        if (dataInfo.State != State.notSolved)
        {
            return;
        }

        if (!dataInfo.IsButterfly)
        {
            return;
        }

        if (isInitButterSeat)
        {
            InitButterflySeat();
            if (butterflyVertica.Count == 0 && butterflyHorizontal.Count == 0)
            {
                isButterDie = true;
            }
        }
        bool isCheck = CheckButterflySeat();
        bool isNewSeat = false;
        // A new seat is drawn when none exists or when CheckButterflySeat reports the butterfly at
        // the end of its word or off any remaining word; otherwise it steps along the current
        // direction.
        if (butterflySeat == -1 || isCheck)
        {
            // With both directions available, the direction is chosen at random; with one empty,
            // the other is forced.
            if (butterflyVertica.Count > 0 && butterflyHorizontal.Count > 0)
            {
                isButterflyVerOrHor = UnityEngine.Random.Range(0, 2) == 0 ? true : false;
            }
            else if (butterflyVertica.Count == 0)
            {
                isButterflyVerOrHor = false;
            }
            else if (butterflyHorizontal.Count == 0)
            {
                isButterflyVerOrHor = true;
            }
            isNewSeat = true;
        }

        // Remembered so SetButterflySeat can avoid landing on the same cell again and
        // ButterflyTrigger_Complete knows where to pop coins.
        lastbutterflySeat = butterflySeat;
        if (isButterflyVerOrHor)
        {
            if (isNewSeat)
            {
                SetButterflySeat(lastbutterflySeat, butterflyVertica);
            }
            else
            {
                RecursionVerticaButterflySeat(butterflyVertica);
            }
        }
        else
        {
            if (isNewSeat)
            {
                SetButterflySeat(lastbutterflySeat, butterflyHorizontal);
            }
            else
            {
                RecursionHorizontalButterflySeat(butterflyHorizontal);
            }
        }
        // While seats remain, the butterfly either gets caught, when the found word covered its
        // seat, or simply flies on. With no seats left, it dies only if the found word covered it.
        if ((butterflyVertica.Count != 0 ||
            butterflyHorizontal.Count != 0) && isInitButterSeat == false)
        {
            if (isOnBufferfly)
            {
                ButterflyTriggerAni();
                isOnBufferfly = false;
            }
            else
            {
                ButterflyMoveAni();
            }
        }
        else
        {
            if (isOnBufferfly)
            {
                ButterflyDie();
            }
        }
    }

    /// <summary>
    /// Restarts the flying loop and flies the butterfly along a three-point path to the new seat's
    /// Word child. The duration uses distance to the square itself divided by 200. isButterflyfall
    /// is cleared until the path completes.
    /// </summary>
    private void ButterflyMoveAni()
    {
        var skeletonAnimation = butterflyAni.GetComponent<SkeletonAnimation>();
        skeletonAnimation.AnimationState.SetAnimation(0, "fei", true);
        Vector3[] path = new Vector3[3];
        path[0] = butterflyAni.transform.position;
        var target = map[butterflySeat].transform.Find("Word").gameObject;
        path[2] = target.transform.position;
        path[1] = Vector3.Lerp(path[0], path[2], 0.5f);

        var distance = Vector3.Distance(butterflyAni.transform.position, map[butterflySeat].transform.position);
        var duration = distance / butterflySpeed;
        isButterflyfall = false;
        DOTween.Kill(butterflyAni.transform,false);
        AnimationPathWord(butterflyAni, path, duration);
    }

    /// <summary>
    /// Catching the butterfly. If it had landed, it plays the one-shot catch animation, and when
    /// that ends coins pop at the old seat and it returns to the pool. A new butterfly then enters
    /// from a random side and flies to the new seat. If it was still flying, it is just redirected
    /// with DOMove.
    /// </summary>
    private void ButterflyTriggerAni()
    {
        if (isButterflyfall)
        {
            var skeletonAnimation = butterflyAni.GetComponent<SkeletonAnimation>();
            skeletonAnimation.AnimationState.SetAnimation(0, "cf", false).Complete += ButterflyTrigger_Complete;
            // The old instance is kept in lastbutterflyAni because butterflyAni is replaced
            // immediately below, while the completion handler still needs the old one.
            lastbutterflyAni = butterflyAni;
            var prefab = (GameObject)ResourceManager.LoadObject(ResDir.PREFAB, "ButterflyAnimation");
            bool isnew = true;
            butterflyAni = MonoSingleton<GameObjectPool>.Instance.CreateObject(prefab, "Butterfly", Vector3.zero, Quaternion.identity, ref isnew);
            butterflyAni.GetComponent<SkeletonAnimation>().AnimationState.SetAnimation(0, "fei", true);
            butterflyAni.transform.SetParent(map[butterflySeat].transform.parent.parent.parent);
            var scale = GetButterflyScale();
            butterflyAni.transform.localScale = new Vector3(scale, scale, scale);
            if (Screen.width == 1080 && Screen.height == 1920)
            {
                // x picks the left or right edge (offset 0 or the panel width for this resolution)
                // and y is a random 100 to 500 up or down, so a new butterfly enters from either
                // side.
                int x = UnityEngine.Random.Range(0, 2) == 0 ? 0 : 1300;
                int y = UnityEngine.Random.Range(1, 6) * 100;
                y = UnityEngine.Random.Range(0, 2) == 0 ? y : -y;
                butterflyAni.transform.position = new Vector3(-650f, 0f) + new Vector3(x, y);
            }
            else if (Screen.width == 1536 && Screen.height == 2048)
            {
                int x = UnityEngine.Random.Range(0, 2) == 0 ? 0 : 1644;
                int y = UnityEngine.Random.Range(1, 6) * 100;
                y = UnityEngine.Random.Range(0, 2) == 0 ? y : -y;
                butterflyAni.transform.position = new Vector3(-822f, 0f) + new Vector3(x, y);
            }
            else if (Screen.width == 1440 && Screen.height == 2960)
            {
                int x = UnityEngine.Random.Range(0, 2) == 0 ? 0 : 1108;
                int y = UnityEngine.Random.Range(1, 6) * 100;
                y = UnityEngine.Random.Range(0, 2) == 0 ? y : -y;
                butterflyAni.transform.position = new Vector3(-554f, 0f) + new Vector3(x, y);
            }

            Vector3[] path = new Vector3[3];
            path[0] = butterflyAni.transform.position;
            var target = map[butterflySeat].transform.gameObject;
            path[2] = target.transform.position;
            path[1] = Vector3.Lerp(path[0], path[2], 0.5f);
            var distance = Vector3.Distance(path[0], path[2]);
            var time = distance / butterflyEnSpeed;
            isButterflyfall = false;
            AnimationPathButterfly(butterflyAni, path, time);
        }
        else
        {
            DOTween.Kill(butterflyAni.transform,false);
            var distance = Vector3.Distance(butterflyAni.transform.position, map[butterflySeat].transform.position);
            var time = distance / butterflySpeed;
            butterflyAni.transform.DOMove(map[butterflySeat].transform.position, time).
                OnComplete(() =>
                {
                    butterflyAni.GetComponent<SkeletonAnimation>().AnimationState.AddAnimation(0, "xh", true, 0f);
                    isButterflyfall = true;
                });
        }


    }

    /// <summary>
    /// Runs when the catch animation ends: coins fly from the cell where the butterfly was caught,
    /// and the old butterfly is returned to the pool.
    /// </summary>
    private void ButterflyTrigger_Complete(Spine.TrackEntry trackEntry)
    {
        CommonUIManager.Instance.AniCoin(map[lastbutterflySeat]);
        if (lastbutterflyAni != null)
        {
            MonoSingleton<GameObjectPool>.Instance.CollectObject(lastbutterflyAni);
        }
    }

    /// <summary>
    /// Removes the butterfly when no seats remain. A landed butterfly plays the catch animation and
    /// pays coins. A flying one flies to a fixed point per resolution and is pooled; it allows the
    /// win animation only if the level is passed.
    /// </summary>
    private void ButterflyDie()
    {
        if (isButterflyfall)
        {
            var skeletonAnimation = butterflyAni.GetComponent<SkeletonAnimation>();
            skeletonAnimation.AnimationState.SetAnimation(0, "cf", false).Complete += ButterflyDie_Complete;
        }
        else
        {
            DOTween.Kill(butterflyAni.transform,false);
            Vector3 path = new Vector3(627f, 720f, 0f);
            if (Screen.width == 1080 && Screen.height == 1920)
            {
                path = new Vector3(627f, 720f, 0f);
            }
            else if (Screen.width == 1536 && Screen.height == 2048)
            {
                path = new Vector3(805f, 720f, 0f);
            }
            else if (Screen.width == 1440 && Screen.height == 2960)
            {
                path = new Vector3(562f, 720f, 0f);
            }

            var distance = Vector3.Distance(butterflyAni.transform.position, path);
            var time = distance / butterflySpeed;
            butterflyAni.transform.DOMove(path, time).
            OnComplete(() =>
            {
                isButterDie = true;
                if (isPassGame)
                {
                    isPlayWinAni = true;
                }
                MonoSingleton<GameObjectPool>.Instance.CollectObject(butterflyAni);
            });
        }
    }

    /// <summary>
    /// Setting isPlayWinAni here lets Update start the win sequence once the butterfly is gone,
    /// which SquareAniCoroutine may have left waiting.
    /// </summary>
    private void ButterflyDie_Complete(Spine.TrackEntry trackEntry)
    {
        isButterDie = true;
        isPlayWinAni = true;
        CommonUIManager.Instance.AniCoin(map[lastbutterflySeat]);
        MonoSingleton<GameObjectPool>.Instance.CollectObject(butterflyAni);
    }

    private void SetButterflyAni(SkeletonAnimation skeletonAnimation, float scale, string AniName)
    {
        butterflyAni.transform.position = map[butterflySeat].transform.position;
        skeletonAnimation.AnimationName = AniName;
    }

    /// <summary>
    /// Scales the butterfly art to the current cell size, e.g. 96.8 / 150 ≈ 0.65.
    /// </summary>
    public float GetButterflyScale()
    {
        return squareWidth / bufferflySize;
    }

    /// <summary>
    /// Steps one row down (adds X) until the seat lands on a cell still in some seat list; cells
    /// removed by hints or found words are skipped over.
    /// </summary>
    private void RecursionVerticaButterflySeat(List<List<int>> collection)
    {
        butterflySeat += dataInfo.X;
        if (!ValidButterflySeat(collection))
        {
            RecursionVerticaButterflySeat(collection);
        }
    }

    /// <summary>
    /// Same as the vertical walk but steps one cell to the right each time.
    /// </summary>
    private void RecursionHorizontalButterflySeat(List<List<int>> collection)
    {
        butterflySeat += 1;
        if (!ValidButterflySeat(collection))
        {
            RecursionHorizontalButterflySeat(collection);
        }
    }

    /// <summary>
    /// True when butterflySeat appears in any of the lists.
    /// </summary>
    private bool ValidButterflySeat(List<List<int>> collection)
    {
        bool isValid = false;
        for (int i = 0; i < collection.Count; i++)
        {
            for (int j = 0; j < collection[i].Count; j++)
            {
                if (butterflySeat == collection[i][j])
                {
                    isValid = true;
                    break;
                }
            }
        }
        return isValid;
    }

    /// <summary>
    /// Picks a random seat from the lists that differs from lastButterflySeat. With no lists the
    /// seat is left unchanged. With exactly one list of one cell that cell is taken, even if it
    /// equals the last seat.
    /// </summary>
    private void SetButterflySeat(int lastButterflySeat, List<List<int>> collection)
    {
        if (collection.Count == 0)
        {
            return;
        }
        else if (collection.Count == 1 && collection[0].Count == 1)
        {
            butterflySeat = collection[0][0];
            return;
        }
        while (lastButterflySeat == butterflySeat)
        {
            int i = UnityEngine.Random.Range(0, collection.Count);
            int j = UnityEngine.Random.Range(0, collection[i].Count);
            butterflySeat = collection[i][j];
        }
    }

    private bool CheckButterflySeat()
    {
        bool isMax = false;
        if (isButterflyVerOrHor)
        {
            isMax = CheckButterflySeat(butterflyVertica);
        }
        else
        {
            isMax = CheckButterflySeat(butterflyHorizontal);
        }

        return isMax;
    }

    /// <summary>
    /// Returns true when the seat is the last cell of some word list, so there is nowhere left to
    /// step, or when it is in no list at all, for example because its cells were just solved.
    /// </summary>
    private bool CheckButterflySeat(List<List<int>> collection)
    {
        bool isMax = false;
        bool isDisposable = true;
        for (int i = 0; i < collection.Count; i++)
        {
            int j = collection[i].Count - 1;
            if (butterflySeat == collection[i][j])
            {
                isMax = true;
                break;
            }
        }

        for (int i = 0; i < collection.Count; i++)
        {
            for (int j = 0; j < collection[i].Count; j++)
            {
                if (butterflySeat == collection[i][j])
                {
                    isDisposable = false;
                    break;
                }
            }
        }

        return isMax || isDisposable;
    }

    /// <summary>
    /// 初始化蝴蝶所在的位置
    /// </summary>
    private void InitButterflySeat()
    {
        butterflyVertica.Clear();
        butterflyHorizontal.Clear();

        foreach (var mapIndex in headWordVerticaIndex.Keys)
        {
            var collection = new List<int>();
            for (int i = 0; i < headWordVerticaIndex[mapIndex].Length; i++)
            {
                collection.Add(mapIndex + i * dataInfo.X);
            }
            butterflyVertica.Add(collection);
        }

        foreach (var mapIndex in headWordHorizontalIndex.Keys)
        {
            var collection = new List<int>();
            for (int i = 0; i < headWordHorizontalIndex[mapIndex].Length; i++)
            {
                collection.Add(mapIndex + i);
            }
            butterflyHorizontal.Add(collection);
        }

        // On an unsolved level, cells of saved words and hinted cells are removed, so the
        // butterfly never sits on a revealed letter.
        if (dataInfo.State == State.notSolved)
        {
            foreach (var mapIndex in dataInfo.MapVerticalHeadIndex)
            {
                RemoveMapButterflySeat(mapIndex, true);
            }

            foreach (var mapIndex in dataInfo.MapHorizontalHeadIndex)
            {
                RemoveMapButterflySeat(mapIndex, false);
            }
        }
        RemoveMapButterflySeat(dataInfo.hintWordIndex, butterflyVertica);
        RemoveMapButterflySeat(dataInfo.hintWordIndex, butterflyHorizontal);
    }

    /// <summary>
    /// Reads the level's data and progress, then sizes the grid. The square size is the smaller of
    /// the per-row height and per-column width. Example: a 5 by 5 grid in 564 by 489 gets spacing
    /// 1, height (489 − 5) / 5 = 96.8, width (564 − 5) / 5 = 111.8, so squares of 96.8 and a panel
    /// 96.8 * 5 + 4 = 488 wide.
    /// </summary>
    private void InitMap()
    {
        InitLevel();
        CommonUIManager.Instance.titleText.SetMode(TitleMode.Level);
        dataInfo = GetGameLevelInfo(chapterIndex, sectionIndex, levelIndex);
        ReadFile();
        // In test mode the saved progress for this level is ignored in memory, so every test run
        // starts from an empty unsolved grid.
        if (MonoSingleton<Test>.Instance.IsTest)
        {
            dataInfo.State = State.notSolved;
            recordState = dataInfo.State;
            dataInfo.MapHorizontalHeadIndex.Clear();
            dataInfo.MapVerticalHeadIndex.Clear();
            dataInfo.hintWordIndex.Clear();
            dataInfo.IsStarComplete = false;
            dataInfo.ExtraWords.Clear();
        }
        // Spacing depends on the row count (Y) only and is also applied horizontally.
        float spacing = ChangeToSpacing(dataInfo.Y);
        AreaPanel.GetComponent<GridLayoutGroup>().spacing = new Vector2(spacing, spacing);
        AreaPanelHeight = AreaPanel.GetComponent<RectTransform>().sizeDelta.y;
        AreaPanelWidth = AreaPanel.GetComponent<RectTransform>().sizeDelta.x;

        float height = (AreaPanelHeight - (dataInfo.Y * spacing)) / dataInfo.Y;
        float width = (AreaPanelWidth - (dataInfo.X * spacing)) / dataInfo.X;

        squareWidth = height < width ? height : width;
        // When height limits the size, the squares do not fill the width and are aligned to the
        // upper left; the panel width is then shrunk to exactly fit the columns.
        AreaPanel.GetComponent<GridLayoutGroup>().childAlignment = height < width ? TextAnchor.UpperLeft : TextAnchor.MiddleCenter;
        AreaPanelWidth = squareWidth * dataInfo.X + (dataInfo.X - 1) * spacing;
        AreaPanel.GetComponent<GridLayoutGroup>().cellSize = new Vector2(squareWidth, squareWidth);

        AreaPanel.GetComponent<RectTransform>().sizeDelta = new Vector2(AreaPanelWidth, AreaPanelHeight);
    }

    /// <summary>
    /// Saves a found word's head index under the level's V or H key as an underscore-joined list,
    /// e.g. "4" then "4_12". An index already present is not added twice.
    /// </summary>
    private void SaveFileMap(int mapIndex, bool isVerticalOrHorizontal)
    {
        if (isVerticalOrHorizontal)
        {
            string temp = PlayerPrefs.GetString(mapV, string.Empty);
            if (!temp.Split(new char[] { '_' }).Contain(a => a == mapIndex.ToString()))
            {
                temp = splicingString(mapIndex.ToString(), temp);
            }
            PlayerPrefs.SetString(mapV, temp);
        }
        else
        {
            string temp = PlayerPrefs.GetString(mapH, string.Empty);
            if (!temp.Split(new char[] { '_' }).Contain(a => a == mapIndex.ToString()))
            {
                temp = splicingString(mapIndex.ToString(), temp);
            }
            PlayerPrefs.SetString(mapH, temp);
        }
    }

    /// <summary>
    /// Appends value to an underscore-separated list, without a leading separator when the list is
    /// empty.
    /// </summary>
    private string splicingString(string value, string result)
    {
        if (result == string.Empty)
        {
            result = value;
        }
        else
        {
            result += "_" + value;
        }
        return result;
    }

    /// <summary>
    /// Loads this level's saved progress from PlayerPrefs into dataInfo: found word heads in both
    /// directions, extra words, hint cells, state and the star-complete flag. Every missing key
    /// clears the matching list, so no data from the level asset survives.
    /// </summary>
    private void ReadFile()
    {
        string temp = PlayerPrefs.GetString(mapH, string.Empty);
        if (temp != string.Empty)
        {
            string[] temps = temp.Split('_');
            InitContainer(dataInfo.MapHorizontalHeadIndex, temps);
        }
        else
        {
            dataInfo.MapHorizontalHeadIndex.Clear();
        }

        temp = PlayerPrefs.GetString(mapV, string.Empty);
        if (temp != string.Empty)
        {
            string[] temps = temp.Split('_');
            InitContainer(dataInfo.MapVerticalHeadIndex, temps);
        }
        else
        {
            dataInfo.MapVerticalHeadIndex.Clear();
        }

        temp = PlayerPrefs.GetString(extraWords, string.Empty);
        if (temp != string.Empty)
        {
            string[] temps = temp.Split('_');
            dataInfo.ExtraWords = new List<string>(temps);
        }
        else
        {
            dataInfo.ExtraWords.Clear();
        }

        temp = PlayerPrefs.GetString(hintWords, string.Empty);
        if (temp != string.Empty)
        {
            string[] temps = temp.Split('_');
            InitContainer(dataInfo.hintWordIndex, temps);
            hintWordAni = new List<int>(dataInfo.hintWordIndex);
        }
        else
        {
            dataInfo.hintWordIndex.Clear();
            hintWordAni.Clear();
        }

        // Defaults to "notSolved" when no state is stored, so a level never played reads as
        // unsolved; a stored value must name a State member for Enum.Parse to succeed.
        temp = PlayerPrefs.GetString(stateKey, State.notSolved.ToString());

        if (temp != string.Empty)
        {
            dataInfo.State = (State)Enum.Parse(typeof(State), temp);
        }
        recordState = dataInfo.State;
        temp = PlayerPrefs.GetString(starCompleteKey, "0");
        dataInfo.IsStarComplete = CharToBool(temp);
    }

    /// <summary>
    /// Only the exact string "1" counts as true; anything else, including the default "0", is
    /// false.
    /// </summary>
    private bool CharToBool(string value)
    {
        if (value == "1")
        {
            return true;
        }
        else
        {
            return false;
        }
    }

    /// <summary>
    /// Replaces the list contents with the parsed integers, skipping empty pieces produced by the
    /// split.
    /// </summary>
    private void InitContainer(List<int> Collection, string[] temp)
    {
        Collection.Clear();
        foreach (var item in temp)
        {
            if (item != string.Empty)
            {
                Collection.Add(Convert.ToInt32(item));
            }
        }
    }

    /// <summary>
    /// Copies the current position from GameData and builds the PlayerPrefs keys for it. Example:
    /// chapter 1, section 2, level 3 gives levelKey "123", then "123H", "123V", "123Hint",
    /// "123Extra", "123State" and "123IsStarComplete".
    /// </summary>
    private void InitLevel()
    {
        chapterIndex = MonoSingleton<GameData>.Instance.ChapterIndex;
        sectionIndex = MonoSingleton<GameData>.Instance.SectionIndex;
        levelIndex = MonoSingleton<GameData>.Instance.LevelIndex;
        var temp = MonoSingleton<GameData>.Instance.GetCurrentSectionDomain();
        levelMaxIndex = temp.lvs.Count - 1;
        SectionMaxIndex = MonoSingleton<GameData>.Instance.SectionCount - 1;
        levelKey = string.Format(chapterIndex < 10 && sectionIndex < 10 && levelIndex < 10 ? "{0}{1}{2}" : "{0}_{1}_{2}", chapterIndex.ToString(), sectionIndex.ToString(), levelIndex.ToString());
        mapH = string.Format("{0}{1}", levelKey, "H");
        mapV = string.Format("{0}{1}", levelKey, "V");
        hintWords = string.Format("{0}{1}", levelKey, "Hint");
        extraWords = string.Format("{0}{1}", levelKey, "Extra");
        stateKey = string.Format("{0}{1}", levelKey, "State");
        starCompleteKey = string.Format("{0}{1}", levelKey, "IsStarComplete");
    }

    /// <summary>
    /// Indices are zero-based but resource names are one-based and three digits: chapter 0, section
    /// 4, level 11 loads Chapter001, Section005, Level012.
    /// </summary>
    private GameLevel GetGameLevelInfo(int chapterIndex, int sectionIndex, int levelIndex)
    {
        string chapter = string.Format("{0}{1}", "Chapter", (chapterIndex + 1).ToString("000"));
        string section = string.Format("{0}{1}", "Section", (sectionIndex + 1).ToString("000"));
        string level = string.Format("{0}{1}", "Level", (levelIndex + 1).ToString("000"));
        return ResourceManager.LoadAndSaveGameLevel(chapter, section, level);
    }

    public void CheckGameOver()
    {
        isPassGame = checkWords.Count == 0;
    }

	public void SetIsPassGame (bool isFlag)
	{
		isPassGame = isFlag;
	}
    /// <summary>
    /// Restores words found earlier in an unsolved level. Each saved head still in the head-word
    /// maps is added to SelectedWords and to the per-direction placed words, and its letters are
    /// filled without animation. It is then removed from the map, which is why this runs after
    /// every setup step that reads the maps.
    /// </summary>
    private void LoadSaveMapAndAddExistingWords()
    {
        if (dataInfo.State != State.notSolved)
        {
            return;
        }
        if (dataInfo.MapHorizontalHeadIndex.Count == 0 && dataInfo.MapVerticalHeadIndex.Count == 0)
        {
            return;
        }
        SelectedHorizontalWord.Clear();
        SelectedVerticaWord.Clear();
        foreach (var item in dataInfo.MapVerticalHeadIndex)
        {
            if (headWordVerticaIndex.ContainsKey(item))
            {
                string value = headWordVerticaIndex[item].ToString();
                AddSelectedWors(value);
                SelectedVerticaWord[item] = value;
                FillLetter(value, item, true);
                headWordVerticaIndex.Remove(item);
            }
        }
        foreach (var item in dataInfo.MapHorizontalHeadIndex)
        {
            if (headWordHorizontalIndex.ContainsKey(item))
            {
                string value = headWordHorizontalIndex[item].ToString();
                AddSelectedWors(value);
                SelectedHorizontalWord[item] = value;
                FillLetter(value, item, false);
                headWordHorizontalIndex.Remove(item);
            }
        }
    }

    /// <summary>
    /// Creates one Square per grid cell in row-major order, so map[i] is the cell at row i / X,
    /// column i % X. Empty cells get a transparent background. Star and map-star cells get their
    /// own styles only when the level has a star.
    /// </summary>
    private void LoadMap()
    {
        for (int i = 0; i < dataInfo.X * dataInfo.Y; i++)
        {
            GameObject square = null;
            string squareBg = string.Empty;
            string squareBgColor = string.Empty;
            string word = string.Empty;
            float alpha = 0f;
            float bgAlpha = 0f;

            if (dataInfo.Map[i] == string.Empty)
            {
                squareBg = "WordBg";
                squareBgColor = "Transparent";
                word = "WordEmpty";
                alpha = 0f;
                bgAlpha = 0f;
            }
            else if (dataInfo.IsStar && dataInfo.WordStar.Contains(i))
            {
                squareBg = "WordBg";
                squareBgColor = "Star";
                word = "Star";
                alpha = 0f;
                bgAlpha = 0f;
            }
            else if (dataInfo.IsStar && dataInfo.WordMapStar.Contains(i))
            {
                squareBg = "WordBg";
                squareBgColor = "StarMap";
                word = "MapStar";
                alpha = 0f;
                bgAlpha = 0f;
            }
            else
            {
                squareBg = "WordBg";
                squareBgColor = "Empty";
                word = "WordEmpty";
                alpha = 0f;
                bgAlpha = 0f;
            }

            square = (GameObject)Instantiate(ResourceManager.LoadObject(ResDir.PREFAB, "Square"));
            square.GetComponent<RectTransform>().sizeDelta = new Vector2(squareWidth, squareWidth);
            square.transform.SetParent(AreaPanel.transform);
            square.transform.localScale = new Vector3(1f, 1f, 1f);
            square.GetComponent<Square>().SquareBg = squareBg;
            square.GetComponent<Square>().SquareBgColor = squareBgColor;
            square.GetComponent<Square>().word = word;
            square.GetComponent<Square>().alpha = alpha;
            square.GetComponent<Square>().bgAlpha = bgAlpha;
            square.GetComponent<Square>().sizeHeight = squareWidth;

            // Only visible squares join aniMap, so the win fade skips empty cells.
            if (square.GetComponent<Square>().SquareBgColor != "Transparent")
            {
                aniMap.Add(square);
            }

            if (square.GetComponent<Square>().SquareBgColor == "Star")
            {
                aniJumpMap[i] = square;
            }

            map.Add(square);
            MonoSingleton<ThemesUIGamePlay>.Instance.Squares.Add(square);
        }
    }

    /// <summary>
    /// Example: 2 rows give 10 − 6.66666 = 3.33; 3 or more rows give a value at or below zero, so 1
    /// is used.
    /// </summary>
    private float ChangeToSpacing(int x)
    {
        float spacing = FixedCoefficient - Ratio * x;
        float toMin = 1f;
        return spacing > toMin ? spacing : toMin;
    }

    /// <summary>
    /// Creates one letter tile per character of dataInfo.Word, initially invisible. Tiles shrink by
    /// 5% for each letter beyond three: 3 letters keep scale 1, 7 letters get 0.8.
    /// </summary>
    public GameObject[] InitWords()
    {
        words = new GameObject[dataInfo.Word.Length];
        for (int i = 0; i < dataInfo.Word.Length; i++)
        {
            words[i] = (GameObject)Instantiate(ResourceManager.LoadObject(ResDir.PREFAB, "Picture"));
            words[i].GetComponent<Picture>().ImageName = dataInfo.Word[i].ToString();
            words[i].GetComponent<Picture>().alpha = 0f;
            words[i].GetComponent<Image>().SetNativeSize();
            float scale = 1 - (dataInfo.Word.Length - 3) * 0.05f;
            words[i].transform.localScale = new Vector3(scale, scale, scale);
            aniWords.Add(words[i]);
            MonoSingleton<ThemesUIGamePlay>.Instance.Pictures.Add(words[i]);
        }
        return words;
    }

    public int GetWordLength()
    {
        return dataInfo.Word.Length;
    }

    /// <summary>
    /// Handles a submitted word. Active guides can reject it first. A word already placed replays a
    /// shine over its cells. A new grid word then updates every shared collection in the order
    /// below and animates in.
    /// </summary>
    private void FillAndSaveAndRemoveMap()
    {
        // During the extra-word guide any word other than the guide's answer is ignored entirely.
        if (IsExtraWord())
        {
            if(ShadeUIManager.Instance.ExtraWordAnswer.ToUpper()!= SelectedWord.ToUpper())
            {
                return;
            }
            var tween = ShadeUIManager.Instance.HideExtraWord();
            tween.OnComplete(()=> {
                ShadeUIManager.Instance.HideTopAndCircular();
            });
        }
        var validWords = dataInfo.ValidWords.Split(new char[] { '|' });
        bool isVerticalOrHorizontal = false;
        int mapIndex = -1;
        // Only words listed in ValidWords are looked up; GetMapIndex then finds their
        // still-unsolved head, and an already solved word gets -1 because its head entry was
        // removed.
        if (validWords.Contain(a => a == SelectedWord))
        {
            mapIndex = GetMapIndex(SelectedWord, ref isVerticalOrHorizontal);
        }

        if (SelectedWords.Contains(SelectedWord))
        {
            SelectedResult = SelectedResult.Repeat;
        }

        if (SelectedVerticaWord.ContainsValue(SelectedWord))
        {
            foreach (var item in SelectedVerticaWord.Keys)
            {
                if (SelectedVerticaWord[item] == SelectedWord)
                {
                    // Each letter of the repeated word gets a fresh shine material 0.15 seconds
                    // after the previous one. The shader value is tweened from 1.3 to −0.1 over
                    // 1.5 seconds, and then every cell of that word gets its material cleared.
                    for (int i = 0; i < SelectedVerticaWord[item].Length; i++)
                    {
                        // Copied into locals so each delayed closure keeps its own cell index
                        // instead of the loop variable's final value.
                        int index = item;
                        int temp = item + i * dataInfo.X;
                        this.delayCall(() =>
                        {
                            var MateriaShine = Instantiate(ResourceManager.LoadObject(ResDir.SHADER, "ShaderMaterial") as Material);
                            map[temp].GetComponent<Square>().transform.Find("Word").GetComponent<Image>().material = MateriaShine;
                            MateriaShine.SetFloat("_ProcessValue", 1.3f);
                            MateriaShine.DOFloat(-0.1f, "_ProcessValue", 1.5f).OnComplete(()=> {
                                for (int j = 0; j < SelectedVerticaWord[index].Length; j++)
                                {
                                    temp = index;
                                    temp += j * dataInfo.X;
                                    map[temp].GetComponent<Square>().transform.Find("Word").GetComponent<Image>().material = null;
                                }
                            });
                        }, 0.15f * i);
                    }
                }
            }
        }
        else if (SelectedHorizontalWord.ContainsValue(SelectedWord))
        {
            foreach (var item in SelectedHorizontalWord.Keys)
            {
                if (SelectedHorizontalWord[item] == SelectedWord)
                {
                    for (var i = 0; i < SelectedHorizontalWord[item].Length; i++)
                    {
                        int index = item;
                        int temp = item + i;
                        this.delayCall(() => {
                            var MateriaShine = Instantiate(ResourceManager.LoadObject(ResDir.SHADER, "ShaderMaterial") as Material);
                            map[temp].GetComponent<Square>().transform.Find("Word").GetComponent<Image>().material.DOKill();
                            map[temp].GetComponent<Square>().transform.Find("Word").GetComponent<Image>().material = MateriaShine;
                            MateriaShine.SetFloat("_ProcessValue", 1.3f);
                            MateriaShine.DOFloat(-0.1f, "_ProcessValue", 1.5f).OnComplete(() => {
                                for (int j = 0; j < SelectedHorizontalWord[index].Length; j++)
                                {
                                    temp = index;
                                    temp += j;
                                    map[temp].GetComponent<Square>().transform.Find("Word").GetComponent<Image>().material = null;
                                }
                            });
                        }, 0.15f* i);                        
                    }
                }
            }
        }

        // Words that are not unsolved grid words stop here; AddExtraWord may still accept them
        // afterwards.
        if (mapIndex == -1)
        {
            return;
        }


        if (IsNG())
        {
            // The first guide expects LegAnswer until isHideFlag is raised, then GelAnswer; when
            // the current answer is empty the flag is bumped, and once it reaches 2 the guide step
            // stops accepting words.
            string answer = ShadeUIManager.Instance.isHideFlag == 0 ? ShadeUIManager.Instance.LegAnswer : ShadeUIManager.Instance.GelAnswer;
            if (answer.Length < 1)
            {
                ShadeUIManager.Instance.isHideFlag++;
                if (ShadeUIManager.Instance.isHideFlag >= 2)
                {
                    return;
                }
                answer = ShadeUIManager.Instance.GelAnswer;
            }

            if (answer.ToUpper() != SelectedWord.ToUpper())
            {
                return;
            }
            var tween = ShadeUIManager.Instance.HideNg();
            tween.OnComplete(() => {
                ShadeUIManager.Instance.HideTopAndCircular();
                ShadeUIManager.Instance.HideShade();
            });
        }

        if (IsStar())
        {
            string answer = ShadeUIManager.Instance.StarAnswer;
            if (answer.ToUpper() != SelectedWord.ToUpper())
            {
                return;
            }
            var tween = ShadeUIManager.Instance.HideStar();
            tween.OnComplete(() => {
                ShadeUIManager.Instance.HideTopAndCircular();
                ShadeUIManager.Instance.HideShade();
            });
        }

        // Order matters: every step up to RemoveHintCollection reads the head-word entry, and
        // RemoveHeadWordIndex deletes it. isOnBufferfly must be computed before
        // RemoveMapButterflySeat removes the seat's cells. ExcuteButterflyMove then sees the
        // trimmed seat lists.
        SaveSelectedWord(mapIndex, SelectedWord, isVerticalOrHorizontal);
        RemoveCheckWords(mapIndex, isVerticalOrHorizontal);
        CheckGameOver();
        SelectedResult = SelectedResult.Correct;
        GameData.Dic_AddSolvedWord(SelectedWord);
        AddSelectedWors(SelectedWord);
        RemoveMapStar(mapIndex, isVerticalOrHorizontal);
        DestroyWordMapStar();
        HintWordAnimation(SelectedWord, mapIndex, isVerticalOrHorizontal);
        AnimationAndFillLetter(SelectedWord, mapIndex, isVerticalOrHorizontal);
        FillWordMapStar(mapIndex);
        SaveMap(mapIndex, isVerticalOrHorizontal);
        isOnBufferfly = CheckBufferflySeat(mapIndex, isVerticalOrHorizontal);
        RemoveMapButterflySeat(mapIndex, isVerticalOrHorizontal);
        RemoveHintCollection(mapIndex, isVerticalOrHorizontal);
        RemoveHeadWordIndex(mapIndex, isVerticalOrHorizontal);
        ExcuteButterflyMove();
        SaveFileMap(mapIndex, isVerticalOrHorizontal);
    }

    private void SaveSelectedWord(int mapIndex, string word, bool isVerticalOrHorizontal)
    {
        if (isVerticalOrHorizontal)
        {
            SelectedVerticaWord[mapIndex] = word;
        }
        else
        {
            SelectedHorizontalWord[mapIndex] = word;
        }
    }

    /// <summary>
    /// Stops the looping hint animation on each cell of the found word and forgets it, stepping X
    /// per letter when vertical and 1 when horizontal.
    /// </summary>
    private void HintWordAnimation(string word, int mapIndex, bool isVerticalOrHorizontal)
    {
        for (int i = 0; i < word.Length; i++)
        {
            if (isVerticalOrHorizontal)
            {
                HintWordAniStop(mapIndex + dataInfo.X * i);
                hintWordAni.Remove(mapIndex + dataInfo.X * i);
            }
            else
            {
                HintWordAniStop(mapIndex + i);
                hintWordAni.Remove(mapIndex + i);
            }
        }
    }

    /// <summary>
    /// Removes the word's cells from checkWords; the head must still be in the head-word map, whose
    /// indexer throws for a missing key.
    /// </summary>
    private void RemoveCheckWords(int mapIndex, bool isVerticalOrHorizontal)
    {
        if (isVerticalOrHorizontal)
        {
            var temp = headWordVerticaIndex[mapIndex];
            for (int i = 0; i < temp.Length; i++)
            {
                checkWords.Remove(mapIndex + i * dataInfo.X);
            }
        }
        else
        {
            var temp = headWordHorizontalIndex[mapIndex];
            for (int i = 0; i < temp.Length; i++)
            {
                checkWords.Remove(mapIndex + i);
            }
        }
    }

    Dictionary<int, GameObject> aniWordMapStars = new Dictionary<int, GameObject>();
    /// <summary>
    /// Destroys the flying star letters whose WordMapStar position was covered by a found word.
    /// </summary>
    private void DestroyWordMapStar()
    {
        foreach (var key in aniWordMapStars.Keys)
        {
            if (removeMapStar.Contains(key))
            {
                Destroy(aniWordMapStars[key]);
            }
        }
    }

    /// <summary>
    /// Records the WordMapStar positions, not grid indices, that the word covers; the list may gain
    /// the same position more than once.
    /// </summary>
    private void RemoveMapStar(int mapIndex, bool isVerticalOrHorizontal)
    {
        List<int> mapIndexs = new List<int>();
        if (isVerticalOrHorizontal)
        {
            var temp = headWordVerticaIndex[mapIndex];
            for (int i = 0; i < temp.Length; i++)
            {
                mapIndexs.Add(mapIndex + i * dataInfo.X);
            }
        }
        else
        {
            var temp = headWordHorizontalIndex[mapIndex];
            for (int i = 0; i < temp.Length; i++)
            {
                mapIndexs.Add(mapIndex + i);
            }
        }

        for (int i = 0; i < mapIndexs.Count; i++)
        {
            for (int j = dataInfo.WordMapStar.Count - 1; j >= 0; j--)
            {
                if (mapIndexs[i] == dataInfo.WordMapStar[j])
                {
                    removeMapStar.Add(j);
                }
            }
        }
    }

    /// <summary>
    /// True when the butterfly's seat is one of the word's cells, which turns the next butterfly
    /// move into a catch.
    /// </summary>
    private bool CheckBufferflySeat(int mapIndex, bool isVerticalOrHorizontal)
    {
        List<int> mapIndexs = new List<int>();
        if (isVerticalOrHorizontal)
        {
            var temp = headWordVerticaIndex[mapIndex];
            for (int i = 0; i < temp.Length; i++)
            {
                mapIndexs.Add(mapIndex + i * dataInfo.X);
            }
        }
        else
        {
            var temp = headWordHorizontalIndex[mapIndex];
            for (int i = 0; i < temp.Length; i++)
            {
                mapIndexs.Add(mapIndex + i);
            }
        }

        return mapIndexs.Contains(butterflySeat);
    }

    private void AddSelectedWors(string word)
    {
        SelectedWords.Add(word);
    }

    /// <summary>
    /// Removes the found word's cells from both directions' seat lists, because a crossing word can
    /// share a cell. A head missing from the map removes nothing.
    /// </summary>
    private void RemoveMapButterflySeat(int mapIndex, bool isVerticalOrHorizontal)
    {
        List<int> mapIndexs = new List<int>();
        if (isVerticalOrHorizontal)
        {
            if (headWordVerticaIndex.ContainsKey(mapIndex))
            {
                var temp = headWordVerticaIndex[mapIndex];
                for (int i = 0; i < temp.Length; i++)
                {
                    mapIndexs.Add(mapIndex + i * dataInfo.X);
                }
            }
        }
        else
        {
            if (headWordHorizontalIndex.ContainsKey(mapIndex))
            {
                var temp = headWordHorizontalIndex[mapIndex];
                for (int i = 0; i < temp.Length; i++)
                {
                    mapIndexs.Add(mapIndex + i);
                }
            }
        }

        RemoveMapButterflySeat(mapIndexs, butterflyVertica);
        RemoveMapButterflySeat(mapIndexs, butterflyHorizontal);
    }

    /// <summary>
    /// Walks the lists backwards so RemoveAt does not shift entries still to be checked. A list
    /// emptied during the walk is removed at once and the walk moves to the previous list.
    /// </summary>
    private void RemoveMapButterflySeat(List<int> removeCollection, List<List<int>> collection)
    {
        for (int i = collection.Count - 1; i >= 0; i--)
        {
            for (int j = collection[i].Count - 1; j >= 0; j--)
            {
                for (int k = 0; k < removeCollection.Count; k++)
                {
                    if (removeCollection[k] == collection[i][j])
                    {
                        collection[i].RemoveAt(j);
                        break;
                    }
                }

                if (collection[i].Count == 0)
                {
                    collection.RemoveAt(i);
                    break;
                }
            }
        }
    }

    /// <summary>
    /// Removes one cell, such as a hinted cell, from every seat list and drops lists left empty.
    /// </summary>
    private void RemoveMapButterflySeat(int index, List<List<int>> collection)
    {
        for (int i = collection.Count - 1; i >= 0; i--)
        {
            for (int j = collection[i].Count - 1; j >= 0; j--)
            {
                if (index == collection[i][j])
                {
                    collection[i].RemoveAt(j);
                }
            }

            if (collection[i].Count == 0)
            {
                collection.RemoveAt(i);
            }
        }
    }

    /// <summary>
    /// Only the star word itself triggers this, because its head is in WordStar. It stops hint
    /// animations on uncovered map-star cells and saves the star as complete, so FillWordMapStar
    /// restores it on reload.
    /// </summary>
    private void FillWordMapStar(int mapIndex)
    {
        if (!dataInfo.IsStar)
        {
            return;
        }

        if (!dataInfo.WordStar.Contains(mapIndex))
        {
            return;
        }

        FillEmptyLetter(dataInfo.WordMapStar);
        dataInfo.IsStarComplete = true;
        PlayerPrefs.SetString(starCompleteKey, "1");
    }

    /// <summary>
    /// For each star letter whose paired map-star cell is not yet covered, spawns a letter tile
    /// over the star cell and flies it to the pairing cell. The tiles are destroyed after 2 seconds
    /// whether or not they arrived.
    /// </summary>
    private void AnimationStarMove()
    {
        for (int i = 0; i < dataInfo.WordStar.Count; i++)
        {
            if (removeMapStar.Contains(i))
            {
                continue;
            }
            int mapIndex = dataInfo.WordStar[i];
            GameObject picture = (GameObject)Instantiate(ResourceManager.LoadObject(ResDir.PREFAB, "Picture"));
            picture.transform.SetParent(map[mapIndex].transform.parent.parent);
            picture.transform.position = map[mapIndex].transform.Find("Word").transform.position;
            picture.transform.localScale = new Vector3(1f, 1f, 1f);
            picture.GetComponent<Picture>().sizeHeight = squareWidth;
            picture.GetComponent<Picture>().isStarLetter = true;
            picture.GetComponent<Picture>().ImageName = dataInfo.Map[mapIndex];
            aniWordMapStars[i] = picture;
            Destroy(picture, 2f);
        }

        StartCoroutine(AnimationStarMove(aniWordMapStars));
    }

    /// <summary>
    /// Launches one tile every 0.2 seconds; tiles already destroyed are skipped. Each tile travels
    /// pathDuration seconds while scaling, and its target square receives the letter on arrival.
    /// </summary>
    private IEnumerator AnimationStarMove(Dictionary<int, GameObject> collection)
    {

        foreach (var key in collection.Keys)
        {
            GameObject temp = collection[key];
            if (temp == null)
            {
                continue;
            }
            GameObject target = map[dataInfo.WordMapStar[key]].transform.Find("Word").gameObject;
            Vector3[] path = new Vector3[3];
            path[0] = temp.transform.position;
            path[2] = target.transform.position;
            path[1] = Vector3.Lerp(path[0], path[2], 0.5f);
            AnimationPathWordAndCreate(temp, path, pathDuration, dataInfo.WordMapStar[key]);
            AnimationScaleWord(temp, wordScaleAmplify, pathDuration);
            yield return new WaitForSeconds(0.2f);
        }
    }

    /// <summary>
    /// On reload of a level whose star word was already found, fills the star and map-star letters
    /// without animation. It also registers the star word as selected. The star word is stored as
    /// horizontal or vertical from the gap between its first two cells: 1 means across, X means
    /// down.
    /// </summary>
    private void FillWordMapStar()
    {
        if (!dataInfo.IsStar)
        {
            return;
        }
        if (dataInfo.State != State.notSolved || !dataInfo.IsStarComplete)
        {
            return;
        }
        FillLetter(dataInfo.WordMapStar);
        FillLetter(dataInfo.WordStar);

        string word = string.Empty;
        foreach (var item in dataInfo.WordStar)
        {
            word += dataInfo.Map[item];
        }
        AddSelectedWors(word);
        if (dataInfo.WordStar.Count >= 2)
        {
            if (dataInfo.WordStar[1] - dataInfo.WordStar[0] == 1)
            {
                SelectedHorizontalWord[dataInfo.WordStar[0]] = word;
            }
            else if (dataInfo.WordStar[1] - dataInfo.WordStar[0] == dataInfo.X)
            {
                SelectedVerticaWord[dataInfo.WordStar[0]] = word;
            }
        }
    }

    /// <summary>
    /// Adds the head to the in-memory saved list on unsolved levels only; SaveFileMap writes the
    /// persisted copy separately.
    /// </summary>
    private void SaveMap(int mapIndex, bool isVerticalOrHorizontal)
    {
        if (dataInfo.State != State.notSolved)
        {
            return;
        }
        if (isVerticalOrHorizontal)
        {
            dataInfo.MapVerticalHeadIndex.Add(mapIndex);
        }
        else
        {
            dataInfo.MapHorizontalHeadIndex.Add(mapIndex);
        }
    }

    private void RemoveHeadWordIndex(int mapIndex, bool isVerticalOrHorizontal)
    {
        if (isVerticalOrHorizontal)
        {
            headWordVerticaIndex.Remove(mapIndex);
        }
        else
        {
            headWordHorizontalIndex.Remove(mapIndex);
        }
    }

    /// <summary>
    /// Fills a saved word's letters instantly with a transparent square background, clears any hint
    /// state on those cells and registers them in aniJumpMap.
    /// </summary>
    private void FillLetter(string word, int mapIndex, bool isVerticalOrHorizontal)
    {
        for (int i = 0; i < word.Length; i++)
        {
            char temp = word[i];
            if (isVerticalOrHorizontal)
            {
                hintWordAni.Remove(mapIndex + dataInfo.X * i);
                HintWordAniStop(mapIndex + dataInfo.X * i);
                CreateWord(map[mapIndex + dataInfo.X * i], temp.ToString(), 0f, false);
                aniJumpMap[mapIndex + dataInfo.X * i] = map[mapIndex + dataInfo.X * i];
            }
            else
            {
                hintWordAni.Remove(mapIndex + i);
                HintWordAniStop(mapIndex + i);
                CreateWord(map[mapIndex + i], temp.ToString(), 0f, false);
                aniJumpMap[mapIndex + i] = map[mapIndex + i];
            }
        }
    }

    /// <summary>
    /// Collects the word's squares in order and animates them in. Finding the star word also sends
    /// the star letters flying to their map-star cells.
    /// </summary>
    private void AnimationAndFillLetter(string word, int mapIndex, bool isVerticalOrHorizontal)
    {
        delayTimeStar = 0f;
        List<GameObject> temp = new List<GameObject>();
        for (int i = 0; i < word.Length; i++)
        {
            if (isVerticalOrHorizontal)
            {
                temp.Add(map[mapIndex + dataInfo.X * i]);
            }
            else
            {
                temp.Add(map[mapIndex + i]);
            }
        }
        if (!dataInfo.WordStar.Contains(mapIndex))
        {
            StartCoroutine(SquareAniCoroutine(temp, word));
        }
        else
        {
            StartCoroutine(SquareAniCoroutine(temp, word));
            AnimationStarMove();
        }
    }

    /// <summary>
    /// Writes each star letter onto every map-star cell with the same letter, ignoring case, at
    /// full opacity, and refreshes the theme.
    /// </summary>
    private void DestroyPicture()
    {
        foreach (var item in dataInfo.WordStar)
        {
            string temp = dataInfo.Map[item];
            foreach (var item2 in dataInfo.WordMapStar)
            {
                if (temp.ToUpper() == dataInfo.Map[item2].ToUpper())
                {
                    map[item2].GetComponent<Square>().word = temp;
                    map[item2].GetComponent<Square>().alpha = 1f;
                    map[item2].GetComponent<Square>().ExcuteThemes();
                }
            }
        }
    }

    /// <summary>
    /// Reveals letters 0.2 seconds apart; delayTimeStar accumulates duration + 0.2 per letter.
    /// </summary>
    private IEnumerator AnimationCoroutine(List<GameObject> collection, string word, float wordScale, float duration)
    {
        for (int i = 0; i < collection.Count; i++)
        {
            var temp = collection[i];
            CreateWord(temp, word[i].ToString(), 1f, 1f, true);
            AnimationScaleWord(temp, wordScale, duration);
            CreatePSBlast(temp);
            delayTimeStar += duration + 0.2f;
            yield return new WaitForSeconds(0.2f);
        }
    }

    /// <summary>
    /// Reveals the word one cell at a time, 0.2 seconds apart. Each cell gets its letter, a
    /// particle burst, a square fade-in and a jump. After the wait the letter scales from zero to
    /// full size over 0.18 seconds.
    /// </summary>
    private IEnumerator SquareAniCoroutine(List<GameObject> collection, string word)
    {
        for (int i = 0; i < collection.Count; i++)
        {
            var temp = collection[i];
            CreateWord(temp, word[i].ToString(), 0, 1f, true);
            CreatePSBlast(temp);
            temp.GetComponent<Square>().GetComponent<Image>().DOFade(1, squareDuration);
            if (temp.transform.Find("Word").localScale == Vector3.one)
            {
                temp.transform.Find("Word").localScale = Vector3.zero;
            }
            mapJump(collection[i]);
            temp.GetComponent<Square>().alpha = 1f;
            temp.GetComponent<Square>().bgAlpha = 1f;
            yield return new WaitForSeconds(mapWaitTimer);

            Tweener tween = temp.transform.Find("Word").DOScale(1f, time * 0.6f).SetEase(Ease.InSine);
            // After the last letter, and while the first guide is not finished (isHideFlag below
            // 2), the guide overlay is shown again.
            if (tween != null && ShadeUIManager.Instance.isHideFlag < 2 && i == collection.Count - 1)
            {
                tween.OnComplete(() =>
                {
                    ShadeUIManager.Instance.ShowNg();
                });
            }

            // On the passing word, the win is allowed once the last letter lands. This applies
            // when the level has no butterfly, was not unsolved at load, or has no seats left and
            // the butterfly is gone; otherwise ButterflyDie sets the flag later. DOTween keeps one
            // OnComplete callback, so this one replaces the guide callback set just above.
            if (isPassGame && i == collection.Count - 1)
            {
                PlayUIManager.Instance.isWinStart = true;
                tween.OnComplete(() =>
                {
                    if (!dataInfo.IsButterfly ||
                       recordState != State.notSolved ||
                       (dataInfo.IsButterfly && dataInfo.State == State.notSolved && butterflyVertica.Count == 0 && butterflyHorizontal.Count == 0 && isButterDie))
                    {
                        isPlayWinAni = true;
                    }
                });
            }
        }
    }

    /// <summary>
    /// Polls for the win. Once isPlayWinAni is set on a passed level with isKeep true, it clears
    /// the flag, raises isPass and calls LevelPass and WinAnimation, unless
    /// Common_Expand.isTimeLock reports true for "win".
    /// </summary>
    public void Update()
    {
        if (isPassGame)
        {
            // isPass is raised when the win starts and handled on a later frame, adding one to
            // CupCount for levels past chapter 0 or in section 1 and up.
            if (isPass)
            {
                if ((chapterIndex > CupCharpterIndex) || (sectionIndex >= CupSectionIndex))
                {
                    CupCount++;
                    UnityEngine.Debug.Log("点赞内容：" + CupCount);
                }
                isPass = false;
            }
        }

        if (isPassGame && isPlayWinAni && isKeep)
        {
            isPlayWinAni = false; 
            isPass = true;
            if (Common_Expand.isTimeLock("win", 2f))
            {
                return;
            }
            MonoSingleton<WordsManager>.Instance.LevelPass();
            WinAnimation();
        }

    }

    /// <summary>
    /// Jump of a cell's letter. Its anchored Y rises by 80 * m_Scale * 0.5 = 40 and comes back
    /// through PingPongCurve over 0.6 seconds, while it scales to 1.3 over 0.15 seconds.
    /// </summary>
    public void mapJump(GameObject go)
    {
        var temp = go.GetComponent<Square>().transform.Find("Word");
        var curve = GetComponent<PlayUIManager>().PingPongCurve;
        Vector3 v3 = temp.GetComponent<RectTransform>().anchoredPosition;
        temp.GetComponent<RectTransform>().DOAnchorPosY(v3.y + 80 * m_Scale * 0.5f, time * 2f, false).SetEase(curve);
        temp.transform.DOScale(1.3f, time * 0.5f).SetEase(Ease.OutSine);
    }

    /// <summary>
    /// Pop-in for a hint letter: starts at zero scale, jumps, then grows to full size after
    /// mapWaitTimer.
    /// </summary>
    private IEnumerator HintWordAni(GameObject go, float wordScale, float duration)
    {
        go.transform.localScale = Vector3.zero;
        mapJump(go.transform.parent.gameObject);
        yield return new WaitForSeconds(mapWaitTimer);
        go.transform.DOScale(1f, time * 0.6f).SetEase(Ease.InSine);
    }

    private void CreatePSBlast(GameObject parent)
    {
        var psBlast = PoolMaster.GetInstance().SpawnItem(PoolType.PSBlast, parent.transform.position, Quaternion.identity);
        psBlast.transform.localScale = Vector3.one;
        psBlast.GetComponent<Renderer>().sortingOrder = 4;
    }

    /// <summary>
    /// A tile at rest grows to endValue along curve. A tile already scaled has its tweens killed,
    /// then goes to endValue and back to 1, each half of the duration along amCurve.
    /// </summary>
    private void AnimationScaleWord(GameObject square, float endValue, float duration)
    {
        if (square.transform.localScale == Vector3.one)
        {
            square.transform.DOScale(endValue, duration).SetEase(curve);
        }
        else
        {
            square.transform.DOKill(false);
            square.transform.DOScale(endValue, duration / 2f).SetEase(amCurve).OnComplete(() =>
            {
                square.transform.DOScale(1f, duration / 2f).SetEase(amCurve);
            });
        }
    }

    /// <summary>
    /// Flies an object along a smooth three-point CatmullRom path. On arrival the butterfly is
    /// marked as landed and its looping idle animation is queued.
    /// </summary>
    private void AnimationPathWord(GameObject square, Vector3[] path, float duration)
    {
        SkeletonAnimation skeletonAnimation = butterflyAni.GetComponent<SkeletonAnimation>();
        square.transform.DOPath(path, duration, PathType.CatmullRom, PathMode.Full3D, 10).OnComplete(() =>
        {
            isButterflyfall = true;
            skeletonAnimation.AnimationState.AddAnimation(0, "xh", true, 0f);
        });
    }

    /// <summary>
    /// After the flight, the destination square takes its letter from the map at full opacity and
    /// switches to a letter background.
    /// </summary>
    private void AnimationPathWordAndCreate(GameObject square, Vector3[] path, float duration, int index)
    {
        square.transform.DOPath(path, duration, PathType.CatmullRom, PathMode.Full3D, 10).OnComplete(() =>
        {
            string tempWord = dataInfo.Map[index];
            map[index].GetComponent<Square>().word = tempWord;
            map[index].GetComponent<Square>().alpha = 1;
            map[index].GetComponent<Square>().ExcuteThemes();
            CreateWord(map[index], 1, true);
        });
    }

    private void AnimationLocalPathWord(GameObject square, Vector3[] path, float duration)
    {
        square.transform.DOLocalPath(path, duration, PathType.CatmullRom, PathMode.Full3D, 10).OnComplete(() =>
        {
            isButterflyfall = true;
            butterflyAni.GetComponent<SkeletonAnimation>().AnimationState.AddAnimation(0, "xh", true, 0f);
        });
    }

    private void AnimationPathButterfly(GameObject square, Vector3[] path, float duration)
    {
        square.transform.DOPath(path, duration, PathType.CatmullRom, PathMode.Full3D, 10).OnComplete(() =>
        {
            isButterflyfall = true;
            butterflyAni.GetComponent<SkeletonAnimation>().AnimationState.AddAnimation(0, "xh", true, 0f);
        });
    }

    /// <summary>
    /// Instantly writes the map letter into each listed cell and clears hint animations there.
    /// </summary>
    private void FillLetter(List<int> wordsMapStar)
    {
        for (int i = 0; i < wordsMapStar.Count; i++)
        {
            var letter = dataInfo.Map[wordsMapStar[i]];
            HintWordAniStop(wordsMapStar[i]);
            hintWordAni.Remove(wordsMapStar[i]);
            CreateWord(map[wordsMapStar[i]], letter, 0f, false);
            aniJumpMap[wordsMapStar[i]] = map[wordsMapStar[i]];
        }
    }

    /// <summary>
    /// Stops hint animations on map-star cells not yet covered; the letters themselves arrive
    /// through AnimationStarMove.
    /// </summary>
    private void FillEmptyLetter(List<int> wordsMapStar)
    {
        for (int i = 0; i < wordsMapStar.Count; i++)
        {
            if (removeMapStar.Contains(i))
            {
                continue;
            }
            int mapIndex = wordsMapStar[i];
            HintWordAniStop(mapIndex);
        }
    }

    /// <summary>
    /// The three CreateWord overloads all switch the background to "Word". They differ in which of
    /// letter, opacities and hint flag they set. ExcuteThemes redraws only when isRefresh is true.
    /// </summary>
    private void CreateWord(GameObject square, float bgAlpha, bool isRefresh)
    {
        square.GetComponent<Square>().bgAlpha = bgAlpha;
        square.GetComponent<Square>().SquareBgColor = "Word";
        if (isRefresh)
        {
            square.GetComponent<Square>().ExcuteThemes();
        }
    }

    private void CreateWord(GameObject square, string letter, float bgAlpha, float alpha, bool isRefresh)
    {
        square.GetComponent<Square>().word = letter;
        square.GetComponent<Square>().bgAlpha = bgAlpha;
        square.GetComponent<Square>().alpha = alpha;
        square.GetComponent<Square>().SquareBgColor = "Word";
        if (isRefresh)
        {
            square.GetComponent<Square>().ExcuteThemes();
        }
    }

    private void CreateWord(GameObject square, string letter, float bgAlpha, bool isRefresh)
    {
        square.GetComponent<Square>().word = letter;
        square.GetComponent<Square>().bgAlpha = bgAlpha;
        square.GetComponent<Square>().SquareBgColor = "Word";
        square.GetComponent<Square>().isHint = false;
        if (isRefresh)
        {
            square.GetComponent<Square>().ExcuteThemes();
        }
    }

    /// <summary>
    /// Shows a hint letter at low opacity and flags the square as a hint. With isPlayAni it also
    /// pops the letter in and plays the one-shot hint effect, scaled to the cell (squareWidth /
    /// 260).
    /// </summary>
    private void CreateHintWord(GameObject square, string Color, string letter, float alpha = 0.2f, bool isRefresh = false, bool isPlayAni = false)
    {
        square.GetComponent<Square>().SquareBgColor = Color;
        square.GetComponent<Square>().word = letter;
        square.GetComponent<Square>().alpha = alpha;
        square.GetComponent<Square>().isHint = true;
        if (isRefresh)
        {
            square.GetComponent<Square>().ExcuteThemes();
        }
        if (isPlayAni)
        {
            GameObject temp = square.transform.Find("Word").gameObject;
            StartCoroutine(HintWordAni(temp, wordScaleAmplify, scaleDuration));
            var prefab = (GameObject)Instantiate(ResourceManager.LoadObject(ResDir.PREFAB, "HintAnimation"));
            prefab.transform.SetParent(square.transform);
            prefab.transform.localPosition = Vector3.zero;
            var scale = squareWidth / hintAniWidth;
            prefab.transform.localScale = new Vector3(scale, scale, 1f);
            prefab.GetComponent<SkeletonAnimation>().AnimationState.SetAnimation(0, "RC", false);
        }
    }

    /// <summary>
    /// Returns the head index of the first entry whose letters, uppercased, equal word exactly, or
    /// -1; the comparison is case-sensitive on word, so it must already be uppercase to match.
    /// </summary>
    public int CheckHeadWord(Dictionary<int, StringBuilder> collection, string word)
    {
        int mapIndex = -1;
        foreach (var item in collection.Keys)
        {
            if (word == collection[item].ToString().ToUpper())
            {
                mapIndex = item;
                return mapIndex;
            }
        }
        return mapIndex;
    }

    /// <summary>
    /// Vertical words are searched first, so a word present in both directions resolves to the
    /// vertical one.
    /// </summary>
    private int GetMapIndex(string word, ref bool isVerticalOrHorizontal)
    {
        int mapIndex = -1;
        mapIndex = CheckHeadWord(headWordVerticaIndex, word);

        if (mapIndex != -1)
        {
            isVerticalOrHorizontal = true;
            return mapIndex;
        }

        mapIndex = CheckHeadWord(headWordHorizontalIndex, word);

        if (mapIndex != -1)
        {
            isVerticalOrHorizontal = false;
            return mapIndex;
        }
        return mapIndex;
    }

    /// <summary>
    /// Scans each row for runs of letters, registering each run's first cell as a head. maxIndex is
    /// the exclusive end of the current row, and advances by X when index reaches it.
    /// </summary>
    private void CheckHorizontal()
    {
        StringBuilder sb = new StringBuilder();
        bool isHead = true;
        int maxIndex = 0;
        int index = 0;
        while (index < dataInfo.X * dataInfo.Y)
        {
            isHead = true;
            sb = new StringBuilder();
            if (index >= maxIndex)
            {
                maxIndex += dataInfo.X;
            }

            RecursionHorizontal(sb, isHead, maxIndex, ref index);
        }
    }

    /// <summary>
    /// Consumes one run of letters in a row and stops at the row end or after skipping one empty
    /// cell. A run's StringBuilder is stored when its first letter is seen and keeps growing
    /// afterwards. Example with X = 4 and row "C A _ T": head 0 gets "CA", head 3 gets "T", later
    /// pruned.
    /// </summary>
    private void RecursionHorizontal(StringBuilder word, bool isHead, int maxIndex, ref int index)
    {
        if (index >= dataInfo.X * dataInfo.Y)
        {
            return;
        }
        if (index >= maxIndex)
        {
            return;
        }
        if (dataInfo.Map[index] == string.Empty)
        {
            index += 1;
            return;
        }
        if (isHead)
        {
            headWordHorizontalIndex[index] = word;
        }
        isHead = false;
        word.Append(dataInfo.Map[index]);
        index += 1;

        RecursionHorizontal(word, isHead, maxIndex, ref index);
    }

    /// <summary>
    /// Scans each column top to bottom for runs of letters. columnMaxIndex is the column's bottom
    /// cell. After passing it, index % maxIndex returns to the top of the next column. Example for
    /// 3 by 3: after column 0 index is 7, and 7 % 6 = 1.
    /// </summary>
    private void CheckVertical()
    {
        StringBuilder sb = new StringBuilder();
        bool isHead = true;
        int maxIndex = dataInfo.X * (dataInfo.Y - 1);
        int columnMaxIndex = 0;
        int index = 0;
        int column = 0;
        while (index < dataInfo.X * dataInfo.Y)
        {
            isHead = true;
            sb = new StringBuilder();
            if (index > columnMaxIndex)
            {
                column++;
                index %= maxIndex;
            }
            columnMaxIndex = column + dataInfo.X * (dataInfo.Y - 1);

            RecursionVertical(sb, isHead, columnMaxIndex, ref index);
        }
    }

    /// <summary>
    /// Moves down X per step. At the bottom row it moves one cell right instead, which pushes index
    /// past maxIndex and ends the column. An empty cell ends the current run.
    /// </summary>
    private void RecursionVertical(StringBuilder word, bool isHead, int maxIndex, ref int index)
    {
        int temp = index + dataInfo.X;
        if (index >= dataInfo.X * dataInfo.Y)
        {
            return;
        }
        if (index > maxIndex)
        {
            return;
        }
        if (dataInfo.Map[index] == string.Empty)
        {
            index = temp <= maxIndex ? temp : index += 1;
            return;
        }
        if (isHead)
        {
            headWordVerticaIndex[index] = word;
        }
        isHead = false;
        word.Append(dataInfo.Map[index]);
        index = temp <= maxIndex ? temp : index += 1;

        RecursionVertical(word, isHead, maxIndex, ref index);
    }

    /// <summary>
    /// Copies the keys first so entries can be removed while iterating; one-letter runs are not
    /// words.
    /// </summary>
    private void ValidheadWord(Dictionary<int, StringBuilder> collection)
    {
        var temp = new List<int>(collection.Keys);
        foreach (var item in temp)
        {
            if (collection[item].Length == 1)
            {
                collection.Remove(item);
            }
        }
    }

    /// <summary>
    /// Candidates for hints start as every letter cell. Cells of saved words and cells already
    /// hinted are removed, so hints only reveal unknown letters.
    /// </summary>
    private void InitHintCollection()
    {
        for (int i = 0; i < dataInfo.Map.Count; i++)
        {
            if (dataInfo.Map[i] != string.Empty)
            {
                hintWordSeat.Add(i);
            }
        }

        if (dataInfo.State == State.notSolved)
        {
            foreach (var item in dataInfo.MapVerticalHeadIndex)
            {
                if (!headWordVerticaIndex.ContainsKey(item))
                {
                    continue;
                }
                RemoveHintCollection(item, true);
            }

            foreach (var item in dataInfo.MapHorizontalHeadIndex)
            {
                if (!headWordHorizontalIndex.ContainsKey(item))
                {
                    continue;
                }
                RemoveHintCollection(item, false);
            }
        }

        foreach (var item in dataInfo.hintWordIndex)
        {
            hintWordSeat.Remove(item);
        }
    }

    /// <summary>
    /// Removes a word's cells from the hint candidates; a head not in the map removes nothing.
    /// </summary>
    private void RemoveHintCollection(int mapIndex, bool isVerticalOrHorizontal)
    {
        if (isVerticalOrHorizontal)
        {
            if (!headWordVerticaIndex.ContainsKey(mapIndex))
            {
                return;
            }
            for (int i = 0; i < headWordVerticaIndex[mapIndex].Length; i++)
            {
                hintWordSeat.Remove(mapIndex + i * dataInfo.X);
            }
        }
        else
        {
            if (!headWordHorizontalIndex.ContainsKey(mapIndex))
            {
                return;
            }
            for (int i = 0; i < headWordHorizontalIndex[mapIndex].Length; i++)
            {
                hintWordSeat.Remove(mapIndex + i);
            }
        }
    }

    /// <summary>
    /// Chooses and reveals one hint cell, then saves it. A random pick is made first. The star
    /// rules, and then the butterfly rule, can each replace that pick with another random one.
    /// </summary>
    public void CreateHintWordIndex()
    {
        if (hintWordSeat.Count == 0)
        {
            return;
        }
        HintWord();
        HintWordInStar();
        HintWordInButterfly();
        hintWordSeat.Remove(hintIndex);
        CreateHintWord(map[hintIndex], "Empty", dataInfo.Map[hintIndex], 0.2f, true, true);
        HintButterfly();
        SaveHintWord(hintIndex);
    }

    /// <summary>
    /// Records the hint in memory, starts its looping animation and appends it to the level's Hint
    /// key, so ReadFile restores it on reload.
    /// </summary>
    private void SaveHintWord(int hintIndex)
    {
        hintWordAni.Add(hintIndex);
        HintWordAnimation(hintIndex);
        dataInfo.hintWordIndex.Add(hintIndex);
        string temp = PlayerPrefs.GetString(hintWords, string.Empty);
        temp = splicingString(hintIndex.ToString(), temp);
        PlayerPrefs.SetString(hintWords, temp);
    }

    /// <summary>
    /// When the last hint candidate is used, the butterfly is shrunk to 0.3 and moved to a corner
    /// of its cell. The offset is squareWidth / 2 − 22.5, e.g. 96.8 / 2 − 22.5 = 25.9.
    /// </summary>
    private void HintButterfly()
    {
        if (!dataInfo.IsButterfly)
        {
            return;
        }

        if (hintWordSeat.Count != 0)
        {
            return;
        }
        var temp = map[butterflySeat].GetComponentsInChildren<SkeletonAnimation>();
        foreach (var item in temp)
        {
            if (item.gameObject.activeInHierarchy)
            {
                item.transform.localScale = new Vector3(0.3f, 0.3f, 0.3f);
                var scale = squareWidth / 2f - bufferflySize * 0.3f / 2f;
                item.transform.localPosition = new Vector3(scale, scale);
            }
        }
    }

    private void HintWord()
    {
        int temp = UnityEngine.Random.Range(0, hintWordSeat.Count);
        hintIndex = hintWordSeat[temp];
    }

    /// <summary>
    /// On butterfly levels, avoids the butterfly's own cell unless it is the only candidate. The
    /// chosen cell is then removed from both seat lists so the butterfly never lands on a hinted
    /// letter.
    /// </summary>
    private void HintWordInButterfly()
    {
        if (!dataInfo.IsButterfly)
        {
            return;
        }

        if (hintWordSeat.Count == 1)
        {
            hintIndex = hintWordSeat[0];
        }
        else
        {
            do
            {
                HintWord();
            } while (hintIndex == butterflySeat);
        }
        RemoveMapButterflySeat(hintIndex, butterflyVertica);
        RemoveMapButterflySeat(hintIndex, butterflyHorizontal);
    }

    /// <summary>
    /// Star cells are hinted last. While other cells remain, any star or map-star cell is rejected.
    /// When only star-related cells remain, map-star cells come first. Star-word cells are picked
    /// only when nothing else is left.
    /// </summary>
    private void HintWordInStar()
    {
        if (!dataInfo.IsStar)
        {
            return;
        }
        bool onlyStarsLeft = true;
        foreach (var item in hintWordSeat)
        {
            if (!dataInfo.WordMapStar.Contains(item) && !dataInfo.WordStar.Contains(item))
            {
                onlyStarsLeft = false;
                break;
            }
        }
        if (onlyStarsLeft)
        {
            bool onlyStarWordLeft = true;
            foreach (var item in hintWordSeat)
            {
                if (!dataInfo.WordStar.Contains(item))
                {
                    onlyStarWordLeft = false;
                    break;
                }
            }

            if (onlyStarWordLeft)
            {
                HintWord();
            }
            else
            {
                do
                {
                    int temp = UnityEngine.Random.Range(0, hintWordSeat.Count);
                    hintIndex = hintWordSeat[temp];
                } while (dataInfo.WordStar.Contains(hintIndex));
            }
        }
        else
        {
            do
            {
                int temp = UnityEngine.Random.Range(0, hintWordSeat.Count);
                hintIndex = hintWordSeat[temp];
            } while (dataInfo.WordMapStar.Contains(hintIndex) || dataInfo.WordStar.Contains(hintIndex));
        }
    }

    /// <summary>
    /// Accepts a word outside the grid if it is at least two letters, not in the level's word list,
    /// present in the word bank under its first two letters (lowercased for the lookup), and not
    /// already found. It is saved, counted in both extra-word totals, and the bottle animates.
    /// </summary>
    private void AddExtraWord()
    {
        var validWords = dataInfo.ValidWords.Split(new char[] { '|' });
        if (validWords.Contain(a => a == SelectedWord))
        {
            return;
        }
        if (SelectedWord.Length < 2)
        {
            return;
        }

        // The bank key is the first two characters as entered, e.g. "HOUSE" is looked up under
        // "HO".
        string key = SelectedWord.Substring(0, 2);
        if (!MonoSingleton<GameData>.Instance.WordBanks.ContainsKey(key))
        {
            return;
        }
        if (MonoSingleton<GameData>.Instance.WordBanks[key].ValidWords.Contains(SelectedWord.ToLower()) && !dataInfo.ExtraWords.Contains(SelectedWord))
        {
            SelectedResult = SelectedResult.Extra;
            dataInfo.ExtraWords.Add(SelectedWord);
            string temp = PlayerPrefs.GetString(extraWords, string.Empty);
            temp = splicingString(SelectedWord, temp);
            PlayerPrefs.SetString(extraWords, temp);
            AddSelectedWors(SelectedWord);
            MonoSingleton<GameData>.Instance.ExtraWord.ExtraWordTotalCount++;
            PlayerPrefs.SetInt("ExtraWordsTotalCount", MonoSingleton<GameData>.Instance.ExtraWord.ExtraWordTotalCount);
            MonoSingleton<GameData>.Instance.ExtraWord.ExtraWordCount++;
            PlayerPrefs.SetInt("ExtraWordCount", MonoSingleton<GameData>.Instance.ExtraWord.ExtraWordCount);
            PlayUIManager.Instance.bottle.PlayAddExtraWordAni();
        }
    }

    /// <summary>
    /// Starts the win sequence directly, without Update's flags or time lock.
    /// </summary>
    public void Win()
    {
        MonoSingleton<WordsManager>.Instance.LevelPass();
        WinAnimation();
    }

    /// <summary>
    /// Win presentation. It hides the letter wheel and bottle, slides the bottom bar down by 300
    /// and shrinks and lowers the crossword panel over 0.4 seconds. It then schedules effects,
    /// rewards and buttons by delay, choosing between the section-complete path and the normal
    /// next-level path.
    /// </summary>
    private void WinAnimation()
    {
        CommonUIManager.Instance.setBtt.SettingMode = SettingMode.startScene;
        // While the five-level streak is running and gold is not doubled, the star and gift streak
        // animation plays alongside the win.
        if (MonoSingleton<GameData>.Instance.FiveLevelsTime() &&
            !GameData.isGoldDouble)
        {
            StartCoroutine(TripleActive());
        }

        ButtonSpin.SetActive(false);
        PlayUIManager.Instance.bottle.Hide();
        ShuffleCenterPostion.SetActive(false);

        var temp = ShuffleCenterPostion.GetComponentsInChildren<Picture>();
        for (int i = 0; i < temp.Length; i++)
        {
            Destroy(temp[i].gameObject);
        }

        MonoSingleton<LevelSounds>.Instance.PlayAudio("win");
        if (bottomBorder == null)
        {
            bottomBorder = transform.Find("bottomBorder").gameObject;
        }
        bottomBorder.GetComponent<RectTransform>().DOAnchorPosY(bottomBorderPostionY - bottomBorderOffset, winDuration);
        CrosswordAreaImage.transform.DOScale(0.8f, winDuration);
        CrosswordAreaImage.GetComponent<RectTransform>().DOAnchorPosY(CrosswordAreaImagePositionY - AreaOffsetY, winDuration);

        if (MonoSingleton<Test>.Instance.IsTest)
        {
            isLevelMax = true;
            isCurrent = true;
        }

        CheckAdsTimes++;

        // The last level of a section, when it is the furthest reached, shows the dictionary
        // button, fire and package effects. The squares fade at 1.733 s and the section coin and
        // Claim button appear at 2.633 s, with winDuration 0.4.
        if (isLevelMax && isCurrent)
        {
            Dic_Button.SetActive(true);
            this.delayCall(() =>
            {
                Dic_Button.GetComponent<Aux_BtnAni>().ui_in();
                if (GameData.Dic_GiftReadyList.Count > 0)
                {
                    Dic_tag.SetActive(true);
                    StartCoroutine("WaitTagShine");
                }
                else
                {
                    Dic_tag.SetActive(false);
                }
            }, 0.01f);
            Function.delayCall(() =>
            {
                CreateFireAni(CrosswordAreaImage.transform.parent.gameObject);
            }, winDuration - 0.2f);

            Function.delayCall(() =>
            {
                CreatePackageAni(CrosswordAreaImage.transform.parent.gameObject);
            }, winDuration);

            Function.delayCall(() =>
            {
                for (int i = 0; i < aniMap.Count; i++)
                {
                    aniMap[i].GetComponent<Square>().SquareBgColor = "Transparent";
                }
                onDisableAniMap(winDuration, false);
            }, winDuration + 0.333f + 1f);

            Function.delayCall(() =>
            {
                SectionCoinAni(winDuration, true);
            }, winDuration + 0.333f + winDuration + 1.5f);

            Function.delayCall(() =>
           {
               Debug.Log(NextButton);
               NextButton.SetActive(true);
               Debug.Log(NextButton.GetComponent<RectTransform>()+":"+ NextButton.transform.Find("Text").GetComponent<Text>());
               NextButton.transform.localScale = Vector2.one;
               NextButton.transform.Find("Text").GetComponent<Text>().text = "Claim";
               Debug.Log("next1");
               // The ad button appears beside Claim only when a video is ready and double ads are
               // not closed, and either they are forced open or the streak count is below 4;
               // otherwise Claim is centred.
               if (SDKManager.GetInstance().HasVideo() && (SDKInfo.Inst._doubleAdsState != DoubleAdsState.Close))
               {
                   if ((SDKInfo.Inst._doubleAdsState == DoubleAdsState.Open) || (PlayerPrefs.GetInt("runningFiveLevels")) < 4)
                   {
                       AdsButton.SetActive(true);
                       NextButton.GetComponent<RectTransform>().anchoredPosition = new Vector2(-150, -370);
                       AdsButton.GetComponent<Aux_BtnAni>().ui_in();
                   }
                   else
                   {
                       AdsButton.SetActive(false);
                       NextButton.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, - 370);
                   }
               }
               else
               {
                   AdsButton.SetActive(false);
                   NextButton.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, -370);
               }
               GoldAdsButton.SetActive(false);
               NextButton.GetComponent<Aux_BtnAni>().ui_in(()=> { PlayUIManager.Instance.isWinEnd = true; });
           }, winDuration + 0.333f + winDuration + 1.5f);

        }
        else
        {
            Function.delayCall(() =>
            {
                CreateFireAni(CrosswordAreaImage.transform.parent.gameObject);
            }, winDuration - 0.2f);

            Function.delayCall(() =>
            {
                CreateVictoryAni(CrosswordAreaImage.transform.parent.gameObject);
            }, winDuration);

            this.delayCall(() =>
            {
                NextButton.SetActive(true);
                NextButton.transform.localScale = Vector2.one;
                Debug.Log("next2");
                if (SDKManager.GetInstance().HasVideo() && (SDKInfo.Inst._doubleAdsState != DoubleAdsState.Close))
                {
                    // The gold-ad button needs a ready video and double ads not closed, and then
                    // either forced open, or all of: configured start chapter reached, enough wins
                    // since it last appeared, and a streak count below 4.
                    if ((SDKInfo.Inst._doubleAdsState == DoubleAdsState.Open) ||
                        ((chapterIndex >= SDKInfo.Inst._AdsInfos.GoldAdsStartChapter) && (CheckAdsTimes >= SDKInfo.Inst._AdsInfos.GoldAdsDelay)
                        && (PlayerPrefs.GetInt("runningFiveLevels")) < 4))
                    {
                        CheckAdsTimes = 0;
                        GoldAdsButton.SetActive(true);
                        isGoldAdsClicked = false;
                        NextButton.GetComponent<RectTransform>().anchoredPosition = new Vector2(-180, -370);
                        GoldAdsButton.GetComponent<Aux_BtnAni>().ui_in();
                    }
                    else
                    {
                        GoldAdsButton.SetActive(false);
                        NextButton.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, -370);
                    }
                }
                else
                {
                    GoldAdsButton.SetActive(false);
                    NextButton.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, -370);
                }
                AdsButton.SetActive(false);
                NextButton.transform.Find("Text").GetComponent<Text>().text = "Next";
                NextButton.GetComponent<Aux_BtnAni>().endCall = () =>
                {
                    PlayUIManager.Instance.isWinEnd = true;
                };
                // isWinEnd is also set after 0.9 seconds, so it does not depend only on the
                // button's end callback.
                this.delayCall(() =>
                {
                    PlayUIManager.Instance.isWinEnd = true;
                }, 0.9f);

                // Days since 1 January 1970 by local time; the cup panel is shown at most once per
                // such day.
                int today = (int)(DateTime.Now - new DateTime(1970, 1, 1, 0, 0, 0, 0)).TotalDays;
                int lastCupDay = PlayerPrefs.GetInt("dateTime", 0);
                int cupShowCount = PlayerPrefs.GetInt("Count", 0);
                if ((CupCount > 2) && ((today - lastCupDay)>= 1) && cupShowCount < 3)
                {
                    GameObject scaler = CupUIManager.Instance.Scaler;
                    UIMovement.GetInstance().UI_MyMoveIn(scaler);

                    int dateTime = (int)(DateTime.Now - new DateTime(1970, 1, 1, 0, 0, 0, 0)).TotalDays;
                    PlayerPrefs.SetInt("dateTime", dateTime);

                    cupShowCount++;
                    PlayerPrefs.SetInt("Count", cupShowCount);
                }
                NextButton.GetComponent<Aux_BtnAni>().ui_in();
            }, winDuration + 0.333f + 1f);
        }
    }

    /// <summary>
    /// On a section's last level, the section-complete animation follows 1.6 seconds later (four
    /// times winDuration). If this is also the furthest level, the victory animation plays first.
    /// </summary>
    private void CreatePackageAni(GameObject parent)
    {
        if (isLevelMax)
        {
            Function.delayCall(() =>
            {
                PlaySectionMax(CrosswordAreaImage.transform.parent.gameObject);
            }, winDuration * 4);
        }

        if (isLevelMax && isCurrent)
        {
            CreateVictoryAni(parent);
        }
    }

    /// <summary>
    /// Shows the section coin at the normal or triple sprite depending on isGoldDouble, or shrinks
    /// it away and deactivates it.
    /// </summary>
    private void SectionCoinAni(float time, bool show)
    {
        if (show)
        {
            SectionCoinImage.SetActive(true);
            SectionCoinImage.transform.DOScale(1f, time);

            Image img = SectionCoinImage.GetComponent<Image>();
            if (GameData.isGoldDouble)
            {
                img.sprite = _coin3x;
                img.SetNativeSize();
                _coin3xHint.gameObject.SetActive(true);
            }
            else
            {
                img.sprite = _coinNormal;
                img.SetNativeSize();
                _coin3xHint.gameObject.SetActive(false);
            }
        }
        else
        {
            SectionCoinImage.transform.DOScale(0f, time).OnComplete(() =>
            {
                SectionCoinImage.SetActive(false);
            });
        }
    }

    /// <summary>
    /// Flies coins from the section coin image; isAds is passed on as isDouble, so a watched ad
    /// doubles each coin's value.
    /// </summary>
    public void CreateLargeCoins(bool flag, bool isAds, Action endCall = null)
    {
        CreateFlyCoins(isAds, SectionCoinImage.transform, SectionCoinImage.transform.position, endCall);
    }

    /// <summary>
    /// While gold is doubled, coins fly in two waves, the second 0.25 to 0.4 seconds later. Only
    /// the second wave calls endCall. A single wave is used when isCheckValid is set and the ads
    /// config marks the double as invalid.
    /// </summary>
    public void CreateFlyCoins(bool isDouble, Transform parent, Vector3 StartPos, Action endCall = null, int CoinCount = 25, int newSortingOrder = 3, bool isCheckValid = false)
    {
        if (GameData.isGoldDouble)
        {
            if (!isCheckValid|| SDKInfo.Inst._AdsInfos.IsGoldAdsDoubleValid)
            {
                DoCreateFlyCoins(isDouble, parent, StartPos, null, CoinCount, newSortingOrder);
                this.delayCall(() => {
                    DoCreateFlyCoins(isDouble, parent, StartPos, endCall, CoinCount, newSortingOrder);
                }, UnityEngine.Random.Range(0.25f, 0.4f));
            }
            else
            {
                DoCreateFlyCoins(isDouble, parent, StartPos, endCall, CoinCount, newSortingOrder);
            }
        }
        else
        {
            DoCreateFlyCoins(isDouble, parent, StartPos, endCall, CoinCount, newSortingOrder);
        }
    }

    /// <summary>
    /// Splits CoinCount across at most 10 flying coins, and the first coin carries the remainder.
    /// Example: 25 gives 10 coins worth 2, and the first worth 2 + 5 = 7, totalling 25; isDouble
    /// doubles each value. Each coin adds its gold on arrival, and endCall runs when the last one
    /// lands. Returns the last coin's tween.
    /// </summary>
    public Tween DoCreateFlyCoins(bool isDouble, Transform parent, Vector3 StartPos, Action endCall = null, int CoinCount = 25, int newSortingOrder = 3)
    {
        Tween twns = null;
        float flyDuration = 0f;
        int index = 0;
        int flyGoldCount = 10;
        if(CoinCount < flyGoldCount)
        {
            flyGoldCount = CoinCount;
        }
        int coinsPerFly = CoinCount / flyGoldCount;
        int coinsLeftOver = CoinCount - flyGoldCount * coinsPerFly;
        for (int i = 0; i < flyGoldCount; i++)
        {
            flyDuration = UnityEngine.Random.Range(0.9f, 1.1f) * flyGoldTimer;
            var flyGold = GameObject.Instantiate((GameObject)ResourceManager.LoadObject(ResDir.PREFAB, "CoinImage"));
            flyGold.transform.position = StartPos;
            if (parent != null)
            {
                flyGold.transform.SetParent(parent);
            }
            flyGold.transform.localScale = Vector3.one;
            flyGold.AddComponent<Canvas>().overrideSorting = true;
            flyGold.GetComponent<Canvas>().sortingOrder = newSortingOrder;
            var fire = PoolMaster.GetInstance().SpawnItem(PoolType.PSFire, flyGold.transform.position, Quaternion.identity);
            PoolMaster.GetInstance().SetFollowTarget(fire, flyGold.transform);
            fire.localScale = Vector3.one;
            fire.GetComponent<Renderer>().sortingOrder = newSortingOrder + 1;

            Vector3[] path = new Vector3[4];
            path[0] = flyGold.transform.position;
            path[3] = CommonUIManager.Instance.coinBoxBtt.GetCoinBoxButtonPosition();
            Vector3 offset = new Vector3(UnityEngine.Random.Range(-1f, 1f), UnityEngine.Random.Range(-1f, 1f));
            offset.Normalize();
            // The path bows out in a random direction by 220 to 520 units, then aims half the
            // remaining distance toward the coin box, rotated by up to 15 degrees.
            path[1] = path[0] + offset * UnityEngine.Random.Range(220f, 520f);
            path[2] = path[1] + Common_Expand.rotateZ((path[3] - path[1]) * 0.5f, UnityEngine.Random.Range(-15f, 15f));
            twns = flyGold.transform.DOPath(path, flyDuration, PathType.CatmullRom, PathMode.Full3D, 10).SetEase(FlyGoldCurve);
            flyGold.transform.localEulerAngles = new Vector3(0f, 0f, UnityEngine.Random.Range(-45f, 45f));
            var round = (UnityEngine.Random.Range(0, 2) == 1) ? 1f : -1f;
            Vector3 v3 = Vector3.zero;
            v3.y = UnityEngine.Random.Range(0f, 90f) * round;
            flyGold.transform.DORotate(v3, flyDuration, RotateMode.LocalAxisAdd);
            int value = coinsPerFly;
            if(i == 0)
            {
                value = coinsPerFly + coinsLeftOver;
            }
            if (isDouble)
            {
                value = value * 2;
            }

            twns.OnComplete(() =>
            {
                GameObject.Destroy(flyGold.gameObject);
                MonoSingleton<GameData>.Instance.AddGold(value);
                index++;
               
                if (index == flyGoldCount && endCall != null)
                {
                    endCall ();
                }
            });
        }
        return twns;
    }

    /// <summary>
    /// Leaves the level for the map after a section or chapter finishes. Effects are hidden, the
    /// panel is restored and the coin is shrunk; ChangingChapter runs when the panel tween ends.
    /// flag true shows the section-finished flow; false shows the theme-clear screen after 1.5
    /// seconds. Input stays off meanwhile.
    /// </summary>
    public void ExitAnimation(bool flag)
    {
        FireHideAni();
        VictoryHideAni();
        CommonUIManager.Instance.BgHideMove(winDuration);
        CrosswordAreaImage.transform.DOScale(1f, winDuration);
        var tween = CrosswordAreaImage.GetComponent<RectTransform>().DOAnchorPosY(CrosswordAreaImagePositionY, winDuration);
        SectionCoinAni(winDuration, false);

        if (flag)
        {
            tween.OnComplete(() =>
            {
                ChangingChapter();
            });
            ChapterUIPanel.Instance.ReadyShowFinishSection();
            UIEventSystem.EnableInput = false;
            Function.delayCall(() =>
            {
                ChapterUIPanel.Instance.ShowSectionBttAni();
                UIEventSystem.EnableInput = true;
            }, 1.6f);
            Glb<SndMgr>.Inst.changeBgm("map", true, false);

        }
        else
        {
            Debug.Log("章节过关");
            tween.OnComplete(() =>
            {
                ChangingChapter();
            });
            UIEventSystem.EnableInput = false;
            Function.delayCall(() =>
            {
                SectionWin();
                UIEventSystem.EnableInput = true;

            }, 1.5f);
            Glb<SndMgr>.Inst.changeBgm("map", true, false);
        }

        NextButton.GetComponent<Aux_BtnAni>().ui_out(()=> { NextButton.SetActive(false); });
        if (Dic_Button.activeInHierarchy)
        {
            Dic_Button.GetComponent<Aux_BtnAni>().ui_out(()=> { StopCoroutine("WaitTagShine"); Dic_Button.SetActive(false); });
        }
        if (AdsButton.activeInHierarchy)
        {
            AdsButton.GetComponent<Aux_BtnAni>().ui_out(() => { AdsButton.SetActive(false); });
        }
    }

    /// <summary>
    /// Slides the panel up out of view, then deactivates the play UI, resets the panel's position
    /// for next time and returns to the chapter UI. When a whole chapter was finished, the
    /// chapter-finish display is prepared.
    /// </summary>
    private void ChangingChapter()
    {
        OnShowMap(false);
        CrosswordAreaImage.GetComponent<RectTransform>().DOAnchorPosY(337f, 0.5f).OnComplete(() =>
        {
            PlayUIManager.Instance.gameObject.SetActive(false);
            CrosswordAreaImage.GetComponent<RectTransform>().anchoredPosition = new Vector3(0, CrosswordAreaImagePositionY);
            CommonUIManager.Instance.EnterStatus(CommonUIStatus.Return);
            if (isSectionMax) ChapterUIPanel.Instance.ReadyShowFinishChapter();
        });
    }

    public void SetNextButton(bool isFlag)
    {
        Debug.Log("next4");
        NextButton.SetActive(isFlag);
    }

    /// <summary>
    /// The victory animation object is created and its Spine events subscribed only once; later
    /// calls just reactivate and reposition it.
    /// </summary>
    private void InitVictoryAni(GameObject parent)
    {
        if (VictoryAni == null)
        {
            VictoryAni = GameObject.Instantiate((GameObject)ResourceManager.LoadObject(ResDir.PREFAB, "VictoryAnimation"));
            VictoryAni.transform.SetParent(parent.transform);
            VictoryAni.SetActive(true);
            VictoryAni.GetComponent<SkeletonAnimation>().state.End += State_End;
            VictoryAni.GetComponent<SkeletonAnimation>().state.Complete += State_Complete;
        }
        VictoryAni.SetActive(true);
        VictoryAni.transform.localPosition = new Vector2(0f, 422f);
        VictoryAni.transform.localScale = Vector3.one;
    }

    private void CreateVictoryAni(GameObject parent)
    {
        InitVictoryAni(parent);
        var skeletonAnimation = VictoryAni.GetComponent<SkeletonAnimation>();
        skeletonAnimation.Skeleton.SetSkin(RandomSkin());
        skeletonAnimation.Skeleton.SetSlotsToSetupPose();
        skeletonAnimation.AnimationState.ClearTracks();

        var animationState = skeletonAnimation.AnimationState;
        animationState.SetAnimation(0, "guanqia_rc", false);
        animationState.AddAnimation(0, "guanqia_xh", true, 0f);
    }

    /// <summary>
    /// Hides the victory object when either exit animation (level or section) completes on the
    /// track.
    /// </summary>
    private void State_Complete(TrackEntry trackEntry)
    {
        var skeletonAnimation = VictoryAni.GetComponent<SkeletonAnimation>();
        var current = skeletonAnimation.state.GetCurrent(trackEntry.trackIndex);
        switch (current.ToString())
        {
            case "guanqia_tc":
                VictoryAni.SetActive(false);
                break;
            case "zhangjie_tc":
                VictoryAni.SetActive(false);
                break;
        }

    }

    private void State_End(TrackEntry trackEntry)
    {
        Debug.Log("@@@@" + trackEntry.trackIndex);
        Debug.Log("@@@@" + VictoryAni.GetComponent<SkeletonAnimation>().state.Tracks.Count);
        Debug.Log("@@@@" + VictoryAni.GetComponent<SkeletonAnimation>().state.GetCurrent(trackEntry.trackIndex) + Time.time);
    }

    /// <summary>
    /// Plays the section-complete animation with the "Package" skin on the shared victory object,
    /// replacing whatever it was playing.
    /// </summary>
    private void PlaySectionMax(GameObject parent)
    {
        MonoSingleton<LevelSounds>.Instance.PlayAudio("win_package_clear");
        InitVictoryAni(parent);
        var skeletonAnimation = VictoryAni.GetComponent<SkeletonAnimation>();
        var temp = skeletonAnimation.AnimationState;
        skeletonAnimation.Skeleton.SetSkin("Package");
        skeletonAnimation.Skeleton.SetSlotsToSetupPose();
        temp.SetAnimation(0, "zhangjie_rc", false);
        temp.AddAnimation(0, "zhangjie_xh", true, 0f);
    }

    private string RandomSkin()
    {
        List<string> skins = new List<string>();
        skins.Add("amazing");
        skins.Add("excellent");
        skins.Add("marvelous");
        skins.Add("well_done");

        int random = UnityEngine.Random.Range(0, skins.Count);
        return skins[random];
    }

    private void CreateFireAni(GameObject parent)
    {
        MonoSingleton<LevelSounds>.Instance.PlayAudio("win_star_show");
        if (fireAni == null)
        {
            fireAni = GameObject.Instantiate((GameObject)ResourceManager.LoadObject(ResDir.PREFAB, "FireAnimation"));
        }
        fireAni.SetActive(true);
        fireAni.transform.SetParent(parent.transform);
        fireAni.transform.localPosition = new Vector3(0f, 105f);
        fireAni.transform.localScale = new Vector3(1f, 1f, 1f);
        var skeletonAnimation = fireAni.GetComponent<SkeletonAnimation>();
        var animationState = skeletonAnimation.AnimationState;
        animationState.SetAnimation(0, "rc", false);
        animationState.AddAnimation(0, "xh", true, 0f);
    }

    public void FireHideAni()
    {
        var skeletonAnimation = fireAni.GetComponent<SkeletonAnimation>();
        var hideEntry = skeletonAnimation.AnimationState.SetAnimation(0, "tc", false);

        hideEntry.Complete += FireHide_Complete;
    }

    private void FireHide_Complete(TrackEntry trackEntry)
    {
        fireAni.SetActive(false);
    }

    /// <summary>
    /// Plays the exit animation that matches what is showing (level or section), and hides the
    /// gold-ad button if visible.
    /// </summary>
    public void VictoryHideAni()
    {
        var skeletonAnimation = VictoryAni.GetComponent<SkeletonAnimation>();

            if (!isLevelMax)
            {
                var temp = skeletonAnimation.AnimationState;
                temp.SetAnimation(0, "guanqia_tc", false);
                Debug.Log("guanqia_tc");
            }
            else
            {
                var temp = skeletonAnimation.AnimationState;
                temp.SetAnimation(0, "zhangjie_tc", false);
                Debug.Log("zhangjie_tc");
            }


        if (GoldAdsButton.activeInHierarchy)
        {
            GoldAdsButton.GetComponent<Aux_BtnAni>().ui_out(()=> { GoldAdsButton.SetActive(false); });
        }
    }

    /// <summary>
    /// Next/Claim handler. isNextLock ignores repeat presses until the level is rebuilt. With an
    /// ad, the reward callback and a fallback timer both call AdsCallBack. GameData.isAdsCalled
    /// lets only the first one act, so a failed ad still continues after the configured delay.
    /// </summary>
    public void OnButtonNextAnimation(bool isAds)
    {
        if (isNextLock)
        {
            return;
        }
        StartCoroutine(coStarsOut());

        isNextLock = true;

        GameData.isAdsCalled = false;
        if (isAds)
        {
            SDKManager.GetInstance().ShowAds_Video(() =>
            {
                AdsCallBack(true);
            });
            this.delayCall(() => {
                AdsCallBack(false);
            }, SDKInfo.Inst._AdsInfos.AdsFailRewardDelayTime);
        }
        else
        {
            AdsCallBack(false);
        }
    }
    /// <summary>
    /// Continues after the win screen. The last level of a section or chapter flies the coins and
    /// then exits to the map. Any other level may show an interstitial, fades the grid, and
    /// rebuilds the next level through Display once the fade ends.
    /// </summary>
    private void AdsCallBack(bool isAds)
    {
        if (GameData.isAdsCalled)
        {
            return;
        }
        GameData.isAdsCalled = true;

        playTimes++;
        PlayUIManager.Instance.isWinStart = false;
        MonoSingleton<LevelSounds>.Instance.PlayAudio("btn_click");
        CommonUIManager.Instance.setBtt.SettingMode = SettingMode.playScene;
        MonoSingleton<WordsManager>.Instance.isLock = false;
        // The next level's first butterfly flies straight to its seat instead of using the shifted
        // end point.
        isButterflyShift = false;
        Debug.Log("<<<<<<< 清空选择缓存数据");
        SelectedHorizontalWord.Clear();
        SelectedVerticaWord.Clear();
        if (MonoSingleton<Test>.Instance.IsTest)
        {
            isLevelMax = true;
            isSectionMax = true;
            isCurrent = true;
        }
        if (isLevelMax && !isSectionMax && isCurrent)
        {
            UIEventSystem.EnableInput = false;
            CreateLargeCoins(true, isAds, () =>
            {
                ExitAnimation(true);
            });
        }
        else if (isSectionMax && isLevelMax && isCurrent)
        {
            UIEventSystem.EnableInput = false;
            CreateLargeCoins(false, isAds, () =>
            {
                ExitAnimation(false);
            });
        }
        else
        {

            // Levels are compared as one ordinal, chapter * 10000 + section * 100 + level, e.g. 2,
            // 3, 4 gives 20304, so interstitials start at the configured level.
            if (chapterIndex * 10000 + sectionIndex * 100 + levelIndex >= SDKInfo.Inst._AdsInfos.StartChapter * 10000 + SDKInfo.Inst._AdsInfos.StartSection * 100 + SDKInfo.Inst._AdsInfos.StartLevel)
            {
                SDKManager.GetInstance().ShowAds_Interstitial(null);
            }

            FireHideAni();
            VictoryHideAni();
            onDisableAniMap(winDuration, true, () => { Display(); });
            OnShowMap(true);
        }
    }
    /// <summary>
    /// Shows a rewarded video for bonus gold; as with Next, the fallback timer and the reward
    /// callback race and only the first call acts.
    /// </summary>
    public void OnGoldAdsButtonClick()
    {
        if (isGoldAdsClicked)
        {
            return;
        }
        isGoldAdsClicked = true;
        GameData.isAdsCalled = false;
        SDKManager.GetInstance().ShowAds_Video(() =>
        {
            GoldAdsCallBack(true);
        });
        this.delayCall(() =>
        {
            GoldAdsCallBack(false);
        }, SDKInfo.Inst._AdsInfos.AdsFailRewardDelayTime);
    }

    /// <summary>
    /// Only a rewarded call pays the configured bonus from the button's gold image, after 0.2
    /// seconds; the button is hidden either way.
    /// </summary>
    private void GoldAdsCallBack(bool isReward)
    {
        if (GameData.isAdsCalled)
        {
            return;
        }
        GameData.isAdsCalled = true;

        if (isReward)
        {
            this.delayCall(() =>
            {
                CreateFlyCoins(false, CommonUIManager.Instance.transform, GoldAdsButton.transform.Find("GoldImage").position, null, SDKInfo.Inst._AdsInfos.GoldAdsRewards, 3, true);
            }, 0.2f);
        }
        GoldAdsButton.GetComponent<Aux_BtnAni>().ui_out(()=> { GoldAdsButton.SetActive(false); });
    }

    /// <summary>
    /// Same branching as AdsCallBack, without ads, interstitials or input locking.
    /// </summary>
    public void PlayNextAni()
    {
        if (MonoSingleton<Test>.Instance.IsTest)
        {
            isLevelMax = true;
            isSectionMax = true;
            isCurrent = true;
        }
        if (isLevelMax && !isSectionMax && isCurrent)
        {
            CreateLargeCoins(true, false, () =>
            {
                ExitAnimation(true);
            });
        }
        else if (isSectionMax && isLevelMax && isCurrent)
        {
            CreateLargeCoins(false, false, () =>
            {
                ExitAnimation(false);
            });
        }
        else
        {
            FireHideAni();
            VictoryHideAni();
            onDisableAniMap(winDuration, true, () => { Display(); });
            OnShowMap(true);
        }
    }

    private void PaperMove()
    {
        CrosswordAreaImage.transform.DOScale(1f, winDuration);
        CrosswordAreaImage.GetComponent<RectTransform>().DOAnchorPosY(CrosswordAreaImagePositionY, winDuration);
    }

    public void SectionWin()
    {
        if (scaler == null)
        {
            scaler = ThemeClearUIManager.Instance.Scaler;
        }
        ThemeClearUIManager.Instance.isThemesClear = true;
        ThemeClearUIManager.Instance.ChapterIndex = chapterIndex;
        UIMovement.GetInstance().UI_MyMoveIn(scaler);
        Aux_BtnAni.grpIn("ThemeClearButton");
    }

    /// <summary>
    /// Each visible square starts its disappear tween after a random 0.1 to 0.3 seconds. endCall is
    /// attached to the tween of whichever square starts last. It only runs when callEnd is true and
    /// aniMap is not empty.
    /// </summary>
    public void onDisableAniMap(float time, bool callEnd, Action endCall = null)
    {
        Debug.Log("DisableAniMap!");

        int index = 0;
        for (int i = 0; i < aniMap.Count; i++)
        {
            GameObject temp = aniMap[i];
            float timer = 0f;
            float temptime = UnityEngine.Random.Range(0.1f, 0.3f);
            var playUIManager = GetComponent<PlayUIManager>();
            DOTween.To(() => timer, x => timer = x, 1f, temptime).OnComplete(() =>
            {
                index++;
                var tween = playUIManager.onDisableAniMap(temp);
                if (index == aniMap.Count && tween != null && callEnd)
                {
                    tween.OnComplete(() => { endCall(); });
                }
            });
        }
    }

    /// <summary>
    /// Brings back the bottle and letter wheel and restores the panel. With isFlag the Next and
    /// dictionary buttons are hidden, and the letters are re-shuffled once Next is gone.
    /// </summary>
    public void OnShowMap(bool isFlag)
    {
        PlayUIManager.Instance.bottle.gameObject.SetActive(true);
        ShuffleCenterPostion.SetActive(true);

        if (isFlag)
        {
            PlayUIManager.Instance.bottle.PlayAddExtraWordAni();
            NextButton.GetComponent<Aux_BtnAni>().ui_out(() => {
                Debug.Log("next5");
                GetComponent<PlayUIManager>().SelWordRandomDisplay();
                NextButton.SetActive(false);
            });
            if (Dic_Button.activeInHierarchy)
            {
                Dic_Button.GetComponent<Aux_BtnAni>().ui_out(() => { StopCoroutine("WaitTagShine"); Dic_Button.SetActive(false); });
            }
        }


        CrosswordAreaImage.transform.DOScale(1f, winDuration);
        CrosswordAreaImage.GetComponent<RectTransform>().DOAnchorPosY(CrosswordAreaImagePositionY, winDuration);
    }

    public void OnReturn(Action endCall)
    {
        FireHideAni();
        VictoryHideAni();
        NextButton.GetComponent<Aux_BtnAni>().ui_out(() => {
            Debug.Log("next6");
            NextButton.SetActive(false);
        });
        if (Dic_Button.activeInHierarchy)
        {
            Dic_Button.GetComponent<Aux_BtnAni>().ui_out(() => { StopCoroutine("WaitTagShine"); Dic_Button.SetActive(false); });
        }
        onDisableAniMap(winDuration, true, endCall);

        CrosswordAreaImage.transform.DOScale(1f, winDuration);
        CrosswordAreaImage.GetComponent<RectTransform>().DOAnchorPosY(CrosswordAreaImagePositionY, winDuration);
    }

    /// <summary>
    /// Rebuilds the level in place. OnEnable reads the new current level that EnterTheNextLevel
    /// stored, then the letters, shuffle and guide overlays are refreshed.
    /// </summary>
    public void Display()
    {
        OnEnable();
        GetComponent<PlayUIManager>().RandomDisplay();
        GetComponent<Shuffle>().OnEnable();
        ShadeUIManager.Instance.ShowNg();
        ShadeUIManager.Instance.ShowExtraWord();
        ShadeUIManager.Instance.ShowButterfly();
        ShadeUIManager.Instance.ShowStar();
    }

    /// <summary>
    /// Slides the bottom bar back up after a win; does nothing until WinAnimation has cached
    /// bottomBorder.
    /// </summary>
    public void EnableAnimation()
    {
        if (bottomBorder != null)
        {
            bottomBorder.GetComponent<RectTransform>().DOAnchorPosY(bottomBorderPostionY, 0.5f).SetEase(aniBbShowCurve);
            GetComponent<PlayUIManager>().refreshHintImage();
        }
    }

	#region Reward

	/// <summary>
	/// Starts the five-level streak clock only if one is not already running; the time is stored as
	/// DateTime.ToBinary text.
	/// </summary>
	public void FiveLevelsTimeSet()
	{
		if (!MonoSingleton<GameData>.Instance.FiveLevelsTime())
		{
			PlayerPrefs.SetString("fiveLevelStartTime", DateTime.Now.ToBinary().ToString());

			Debug.Log("Set Time");
		}
		else
		{
			Debug.Log("Dont need Set");
		}
	}

    /// <summary>
    /// Refreshes the countdown text every 0.5 seconds while the streak runs and gold is not
    /// doubled, then fades the countdown out.
    /// </summary>
    private IEnumerator CountDownActivity()
	{

		while (MonoSingleton<GameData>.Instance.FiveLevelsTime() && !GameData.isGoldDouble)
		{
			CountDownFiveLevels();
			yield return new WaitForSeconds(0.5f);
		}

		if (CountDown.activeInHierarchy)
		{
			var aniTarget = CountDown.GetComponent<Graphic>();
			aniTarget.DOFade(0f, 1f).OnComplete(() => {
				CountDown.SetActive(false);
			});
		}
	}

	/// <summary>
	/// Shows the time left in the streak window. Example: FiveLevelCD 30 minutes and 125 seconds
	/// elapsed leave 1675 seconds, shown "27:55". A missing start time parses as 0.
	/// </summary>
	private void CountDownFiveLevels()
	{
		Text countDownTxt = CountDown.GetComponent<Text>();
		DateTime currentTime = DateTime.Now;
		string startTimeSinceBinary = PlayerPrefs.GetString("fiveLevelStartTime");
		long startTimeBinary = 0;
		if (!startTimeSinceBinary.Equals(String.Empty))
		{
			startTimeBinary = Convert.ToInt64(PlayerPrefs.GetString("fiveLevelStartTime"));
		}
		DateTime startTime = DateTime.FromBinary(startTimeBinary);
		TimeSpan runningTime = currentTime.Subtract(startTime);

		if (runningTime.TotalMinutes <= SDKInfo.Inst.FiveLevelCD)
		{
			int leftSeconds = SDKInfo.Inst.FiveLevelCD * 60 - (int)runningTime.TotalSeconds;
			countDownTxt.text = string.Format("{0:D2}:{1:D2}", leftSeconds / 60, leftSeconds % 60);
		}
		else
		{
			countDownTxt.text = String.Empty;
		}
	}

	/// <summary>
	/// Starts the triple-coin reward period and stores "0" as the five-level start time.
	/// </summary>
	private void TripleCoinTimeSet()
	{
		Debug.Log("TripleCoinTimeSet" + DateTime.Now.ToBinary().ToString());
		PlayerPrefs.SetString("tripleCoinRewardStartTime", DateTime.Now.ToBinary().ToString());
		PlayerPrefs.SetString("fiveLevelStartTime", "0");
	}

	/// <summary>
	/// Streak presentation. It shows the countdown, gift and stars lit up to runningFiveLevels, and
	/// hops the gift into place with a squash. On a new level it lights one more star. The fifth
	/// star opens the gold reward panel and waits for it to close, then resets the streak and
	/// starts the triple-coin period.
	/// </summary>
	private IEnumerator TripleActive()
	{
		//开始计时
		if (!CountDown.activeInHierarchy)
		{
			CountDown.SetActive(true);
			var aniTarget = CountDown.GetComponent<Graphic>();
			Color color = aniTarget.color;
			color.a = 0f;
			aniTarget.color = color;
			aniTarget.DOFade(1f, 1f);
			StopCoroutine("CountDownActivity");
			StartCoroutine("CountDownActivity");
		}
		int curNumStar = PlayerPrefs.GetInt("runningFiveLevels");

		Gift.SetActive(true);
		RectTransform giftTrans = Gift.transform as RectTransform;
		giftTrans.anchoredPosition3D = _giftPosFrom;
		_starsFrame.gameObject.SetActive(true);
		foreach (var star in _stars)
		{
			star.transform.localScale = Vector3.zero;
		}
		for (int i = 0; i < curNumStar; i++)
		{
			_stars[i].sprite = enableStar;
		}
		var wait = new WaitForSeconds(0.1f);

		_starsFrame.color = _colorAlpha;
		_starsFrame.DOFade(1f, 0.15f);
		yield return wait;

		AnimationCurve PingPongCurve = GetComponent<PlayUIManager>().PingPongCurve;
		foreach (var star in _stars)
		{
			var starPos = star.rectTransform.anchoredPosition;
			star.rectTransform.DOAnchorPosY(starPos.y + 40f, 0.6f).SetEase(PingPongCurve);
			star.transform.DOScale(1f, 0.15f).SetEase(Ease.OutSine);

			yield return wait;
		}

		Vector3 giftMoveVec = _giftPosTo - _giftPosFrom;
		DOTween.To(() =>
		{
			return 0f;
		}, val =>
		{
			// The gift moves linearly from _giftPosFrom to _giftPosTo while curve lifts it by up
			// to 128 units; the landing squash then widens and flattens it by _giftGroundCurve *
			// 0.25.
			Vector3 v = _giftPosFrom + giftMoveVec * val;
			v.y += 128f * curve.Evaluate(val);
			giftTrans.anchoredPosition3D = v;
		}, 1f, 0.3f)
		.SetEase(Ease.Linear)
		.OnComplete(() =>
		{
			DOTween.To(() =>
			{
				return 0f;
			}, val =>
			{
				var scaleDiff = _giftGroundCurve.Evaluate(val) * 0.25f;
				giftTrans.localScale = new Vector3(1f + scaleDiff, 1f - scaleDiff, 1f);
			}, 1f, 0.8f)
			.SetEase(Ease.Linear);
		});
		yield return new WaitForSeconds(0.3f);

		if (NewLevel == true)
		{
			int finalStar = curNumStar + 1;
			this.delayCall(() =>
			{
				var addStar = _stars[curNumStar];
				DOTween.To(() =>
				{
					return 0f;
				}, val =>
				{
					float scaleDiff = 1f + curve.Evaluate(val) * 0.25f;
					addStar.transform.localScale = new Vector3(scaleDiff, scaleDiff, scaleDiff);
				}, 1f, 0.15f);
				addStar.sprite = enableStar;

				var psObj = PoolMaster.GetInstance().SpawnItem(PoolType.PSStarEnable, addStar.transform.position, Quaternion.identity);
				psObj.transform.localScale = Vector3.one;
				var renderList = psObj.GetComponentsInChildren<Renderer>();
				foreach (var renderObj in renderList)
				{
					renderObj.sortingOrder = 4;
				}
			}, 0.5f);

			// On a section's last level, the burst waits 2 extra seconds so it does not overlap
			// the section animation.
			if (finalStar >= 5)
			{
				UIEventSystem.EnableInput = false;
				// last star win a pack

				if (levelIndex == levelMaxIndex)
				{
					yield return new WaitForSeconds(2f);
				}

				for (int i = 0; i < _stars.Length; i++)
				{
					var star = _stars[i];
					var psObj = PoolMaster.GetInstance().SpawnItem(PoolType.PSStarFinish, star.transform.position, Quaternion.identity);
					psObj.transform.localScale = Vector3.one;
					var renderList = psObj.GetComponentsInChildren<Renderer>();
					foreach (Renderer renderObj in renderList)
					{
						renderObj.sortingOrder = 4;
					}
					star.gameObject.SetActive(false);
					yield return wait;
				}
				_starsFrame.DOFade(0f, 0.15f);

				var psPack = PoolMaster.GetInstance().SpawnItem(PoolType.PSGift, Gift.transform.position + new Vector3(0f, 256f), Quaternion.identity);
				psPack.transform.localScale = Vector3.one;
				var renderPackList = psPack.GetComponentsInChildren<Renderer>();
				foreach (Renderer renderObj in renderPackList)
				{
					renderObj.sortingOrder = 4;
				}

				Gift.SetActive(false);
				yield return new WaitForSeconds(0.5f);
				GoldCoinUIManager.Instance.gameObject.SetActive(true);
				UIEventSystem.EnableInput = true;

				// Pauses the coroutine until the gold reward panel is closed.
				while (GoldCoinUIManager.Instance.gameObject.activeSelf)
				{
					yield return null;
				}

				// On the section's last level the section coin switches to the triple sprite right
				// away.
				if (levelIndex == levelMaxIndex)
				{
					var secImg = SectionCoinImage.GetComponent<Image>();
					secImg.sprite = _coin3x;
					secImg.SetNativeSize();
					secImg.rectTransform.localScale = Vector3.zero;
					secImg.rectTransform.DOScale(1f, 0.6f).SetEase(Ease.OutBack);

					_coin3xHint.gameObject.SetActive(true);
					_coin3xHint.rectTransform.localScale = Vector3.zero;
					_coin3xHint.rectTransform.DOScale(1f, 0.6f).SetEase(Ease.OutBack);

					var psCoinPack = PoolMaster.GetInstance().SpawnItem(PoolType.PSGift, secImg.rectTransform.position, Quaternion.identity);
					psCoinPack.transform.localScale = Vector3.one;
					renderPackList = psCoinPack.GetComponentsInChildren<Renderer>();
					foreach (Renderer renderObj in renderPackList)
					{
						renderObj.sortingOrder = 4;
					}
				}
				PlayerPrefs.SetInt("runningFiveLevels", 0);
				//记录第五关时间
				TripleCoinTimeSet();
			}
			else
			{
				PlayerPrefs.SetInt("runningFiveLevels", finalStar);
			}
		}
	}

	/// <summary>
	/// Hides the streak UI: the countdown fades, the stars shrink 0.1 seconds apart, and the gift
	/// slides 256 units right before everything is deactivated.
	/// </summary>
	IEnumerator coStarsOut()
	{
		var wait = new WaitForSeconds(0.1f);

		var aniTarget = CountDown.GetComponent<Graphic>();
		aniTarget.DOFade(0f, 1f).OnComplete(() => {
			CountDown.SetActive(false);
		});

		foreach (var star in _stars)
		{
			star.transform.DOScale(0f, 0.15f).SetEase(Ease.InBack);
			yield return wait;
		}
		_starsFrame.DOFade(0f, 0.15f);

		RectTransform giftTrans = Gift.transform as RectTransform;
		giftTrans.DOAnchorPos3D(giftTrans.anchoredPosition3D + new Vector3(256f, 0f, 0f), 0.4f).SetEase(Ease.InBack);

		yield return new WaitForSeconds(0.4f);

		_starsFrame.gameObject.SetActive(false);
		Gift.SetActive(false);
	}

	#endregion //Reward

	/// <summary>
	/// 玩家跳关到下一关，从浦新的关开始，则为true
	/// </summary>
	private bool LevelIsNew()
	{
		// Must run before SetSovledLv changes solvedLevel; afterwards this comparison would
		// compare with the next level.
		if (MonoSingleton<GameData>.Instance.solvedLevel.ChapterIndex == chapterIndex && MonoSingleton<GameData>.Instance.solvedLevel.SectionIndex == sectionIndex && MonoSingleton<GameData>.Instance.solvedLevel.LevelIndex == levelIndex)
		{
			return true;
		}
		return false;
	}

	#region Spin

	/// <summary>
	/// Shows the spin button with a pop-in from zero scale; a button already visible is left alone.
	/// </summary>
	public void ShowSpin()
	{
		if (ButtonSpin.activeInHierarchy)
		{
			return;
		}

		ButtonSpin.SetActive(true);
		ButtonSpin.transform.localScale = Vector3.one;
		ButtonSpin.transform.DOScale(0f, 0.5f).From().SetEase(Ease.OutBack);
	}

	/// <summary>
	/// Opens the spin screen, unless Common_Expand.isTimeLock reports true for this key.
	/// </summary>
	public void onSpinButtonClick()
	{
		if (Common_Expand.isTimeLock("onSpinButtonClick_UI", 1f))
		{
			return;
		}
		Instantiate(spinCanvas);

	}

	/// <summary>
	/// After a spin, refreshes the hint image, resets the word-fail combo and shrinks the spin
	/// button away.
	/// </summary>
	public void spinUsed()
	{
		GetComponent<PlayUIManager>().refreshHintImage();
		MonoSingleton<WordsManager>.Instance.FailCombo = 0;
		ButtonSpin.transform.DOScale(0f, 0.5f).SetEase(Ease.InBack).OnComplete(() =>
		{
			ButtonSpin.SetActive(false);
		});
	}

	public bool isSpinButtonShow
	{
		get
		{
			return ButtonSpin.activeInHierarchy; ;
		}
	}

	#endregion  //Spin

	#region test

   public void OnDictionaryButtonClick()
    {
		Instantiate(Dic_Prefab);
    }
    /// <summary>
    /// After 3 seconds, shines the dictionary tag every 8 seconds while it is visible. The tag is
    /// hidden as soon as no dictionary gift remains ready.
    /// </summary>
    private IEnumerator WaitTagShine()
    {
        yield return new WaitForSeconds(3);
        while (Dic_tag.activeInHierarchy)
        {
            Tag_Shine();
            int i = 0;
            int n = 8;
            while (i < n)
            {
                yield return new WaitForSeconds(1);
                if (GameData.Dic_GiftReadyList.Count < 1)
                {
                    Dic_tag.SetActive(false);
                    break;
                }
                i++;
            }
        }
    }
    /// <summary>
    /// Each shine uses a new material instance so other images sharing Material_Shine are not
    /// affected. The sweep runs _ProcessValue from 2 to −0.5 over 2 seconds, with a glow of
    /// _OverLight rising to 1 and back starting 0.3 seconds in.
    /// </summary>
    private void Tag_Shine()
    {
        if (!Dic_tag.activeInHierarchy) {
            return;
        }

        var img = Dic_tag.GetComponent<Image>();
        Material material = Instantiate(Material_Shine);
        img.material = material;
        material.SetFloat("_ProcessValue", 2f);
        material.SetFloat("_OverLight", 0f);
        material.DOFloat(-0.5f, "_ProcessValue", 2f).OnComplete(() => {
            material.SetFloat("_OverLight", 0f);
        });
        
        this.delayCall(() => {
            material.DOFloat(1f, "_OverLight", 0.8f).OnComplete(() => {
                material.DOFloat(0f, "_OverLight", 0.8f);
            });
        }, 0.3f);
    }

    #endregion test
}
