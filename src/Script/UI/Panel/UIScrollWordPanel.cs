/*
 * Runs the timed letter-scrolling round: pooled lines of letters, each hiding one dictionary word
 * among random letters, appear at the bottom of contentRoot and move upward until they are
 * released above its top. Awake wires the pools, controller and word creator to this panel. Show
 * goes through ReadyAndBegin, the ready tip, Begin and, 0.3 seconds later, DelayBegin, which
 * starts scrolling and line creation. Update spawns a line each time lineHeight of scroll
 * accumulates until turnTime passes, then ends the round once no lines remain by showing the
 * result panel.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 滚动文字消消屏类，上到下滚动字母
/// </summary>
public class UIScrollWordPanel : MonoBehaviour
{
    const string ASSET_PATH = "Prefab/Canvas/ScrollWordCanvas";
    private static UIScrollWordPanel _instance;

    /// <summary>
    /// Returns the existing panel, else one found in the scene, else an inactive copy of the prefab
    /// loaded from Resources.
    /// </summary>
    public static UIScrollWordPanel Instance
    {
        get
        {
            if(_instance == null) 
            {
                _instance = FindObjectOfType<UIScrollWordPanel>();
                if(_instance == null) 
                {
                    _instance = Instantiate(Resources.Load<UIScrollWordPanel>(ASSET_PATH));
                    _instance.gameObject.SetActive(false);
                }
            }
            return _instance;
        }
    }

    /// <summary>
    /// Loads the prefab asynchronously and waits frame by frame for the callback; if an instance
    /// appeared meanwhile, the loaded prefab is not instantiated.
    /// </summary>
    public static IEnumerator AsyPreLoad()
    {
        if(_instance == null) 
        {
            var wait = true;
            AsynResourceLoader.Instance.Load<UIScrollWordPanel>(ASSET_PATH, delegate(UIScrollWordPanel obj)
            {
                if(_instance == null) 
                {
                    _instance = Instantiate(obj);
                    _instance.gameObject.SetActive(false);
                }
                wait = false;
            });
            while(wait)
            {
                yield return null;
            }
        }
    }

    public UIScrollLineAbc abcPre;
    public UIScrollLineWord lineWordPre;
    public UIScrollSelectedWordsPanel selectedPanel;
    public UIScrollWordReadyTip readyTip;
    public UIScrollWordResultPanel resultPanel;
    public RectTransform contentRoot;
    [Header("前景层，用于做字母飞行特效展示")]
    public RectTransform frontCanvas;
    public RectTransform topRoot;
    [Header("顶部显示时的坐标位置")]
    public float topShowPosY = -204f;
    public bool scroll;
    [Header("scroll为true时有效")]
    public bool autoCreate;
    public float scrollSpeed = 100;
    [Header("每局时间")]
    public float turnTime = 30;
    [Header("行高")]
    public float lineHeight = 100;
    public CreateWordsSetting setting = new CreateWordsSetting();

    
    public bool debug;
    public bool resultPanelDebugShow;
    public bool clear;

    [Range(0, 10)]
    public float timeScale = 1;
    
    private MonoObjPool<UIScrollLineAbc> _abcPool;
    private MonoObjPool<UIScrollLineWord> _wordPool;
    private UIScrollWordControler _controller;
    private UIScrollWordCreator _wordCreator;
    private List<UIScrollLineWord> _lineWords = new List<UIScrollLineWord>();
    private bool _paused;
    private Canvas _canvas;
    private bool _readyExit; //此状态表示正在等待播放消失动画
    /// <summary>
    /// Scroll distance since the last line was created; a new line spawns when it exceeds
    /// lineHeight.
    /// </summary>
    private float _totalScrollY;
    /// <summary>
    /// Seconds of active scrolling in this round, compared against turnTime.
    /// </summary>
    private float _nowTotalTime;
    /// <summary>
    /// Set in Start so OnEnable, which runs before Start on first activation, does not repeat the
    /// fade-in.
    /// </summary>
    private bool _hasInit;

    public UIScrollWordControler Controller
    {
        get
        {
            return _controller;
        }
    }

    public UIScrollWordCreator WordCreator
    {
        get
        {
            return _wordCreator;
        }
    }

    public bool IsPaused
    {
        get
        {
            return _paused;
        }
    }

    public Canvas PanelCanvas
    {
        get
        {
            if(_canvas == null)
            {
                _canvas = GetComponent<Canvas>();
            }
            return _canvas;
        }
    }

    void Awake() 
    {
        // The instance assigns itself, so Instance later returns this object even when it was
        // placed in the scene.
        _instance = this;
        this.PanelCanvas.worldCamera = Camera.main;
        this._abcPool = new MonoObjPool<UIScrollLineAbc>();
        this._abcPool.root = this.transform;
        this._abcPool.pre = this.abcPre;
        this._wordPool = new MonoObjPool<UIScrollLineWord>();
        this._wordPool.root = this.transform;
        this._wordPool.pre = this.lineWordPre;
        this._controller = new UIScrollWordControler();
        this._controller.panel = this;
        this._wordCreator = new UIScrollWordCreator();
        this._wordCreator.panel = this;
        this.resultPanel.panel = this;
    }

    void Start() 
    {
        _hasInit = true;
        this.abcPre.gameObject.SetActive(false);
        this.lineWordPre.gameObject.SetActive(false);
        this._wordCreator.Init();
        _readyExit = false;
        this.FadeInTop();
    }

    void OnEnable()
    {
        CommonUIManager.Instance.titleText.ShowTitle(false);
        if(!_hasInit)
        {
            return;
        }
        _readyExit = false;
        this.FadeInTop();
    }

    void OnDisable()
    {
        CommonUIManager.Instance.titleText.ShowTitle(true);
    }

    void FadeInTop()
    {
        this.topRoot.anchoredPosition = Vector2.zero;
        this.topRoot.DOAnchorPosY(topShowPosY, 0.3f);
        CommonUIManager.Instance.BgShowMove(0.3f, false, topShowPosY);
    }

    void FadeOutTop()
    {
        this.topRoot.DOAnchorPosY(0, 0.3f);
        CommonUIManager.Instance.BgHideMove(0.3f);
    }

    /// <summary>
    /// Each letter has its events routed to the controller before use.
    /// </summary>
    public UIScrollLineAbc GetAbcFromPool() 
    {
        var abc = _abcPool.GetFromPool();
        _controller.ListenAbc(abc);
        return abc;
    }

    public void Show() 
    {
        this.gameObject.SetActive(true);
        this.ReadyAndBegin();
    }

    /// <summary>
    /// Counts and saves a played round, then resets the board and halts scrolling until the ready
    /// tip's callback calls Begin.
    /// </summary>
    public void ReadyAndBegin() 
    {
        // Stops a pending DelayBegin left over from an earlier Begin.
        this.CancelInvoke();
		ScrollWordDao.FinishPlayOne();
		ScrollWordDao.SaveData();
        selectedPanel.gameObject.SetActive(false);
        this.ClearAllLines();
        this.autoCreate = false;
        this.scroll = false;
        readyTip.Ready(()=>
        {
            this.Begin();
        });
    }

    public void Begin()
    {
        selectedPanel.Clear();
        selectedPanel.Show();
        Invoke("DelayBegin", 0.3f);
    }

    void DelayBegin() 
    {
        _paused = false;
        this.scroll = true;
        this.autoCreate = true;
        // Starting at lineHeight makes the first frame's scroll push the total past it, so a line
        // appears at once.
        this._totalScrollY = lineHeight;
        _nowTotalTime = 0;
    }

    public void Pause(bool value)
    {
        _paused = value;
    }

    /// <summary>
    /// _readyExit blocks OnFinishOneTurn from opening results during the 0.3-second slide-out;
    /// input stays off until the delayed call runs.
    /// </summary>
    public void Exit(Action onFinish = null)
    {
        CancelInvoke();
        _readyExit = true;
        UIEventSystem.EnableInput = false;
        this.autoCreate = false;
        FadeOutTop();
        selectedPanel.Hide();
        Common_Expand.delayCall(this, () => 
        {
            UIEventSystem.EnableInput = true;
            if(onFinish != null)
            {
                onFinish();
            }
            gameObject.SetActive(false);
            _readyExit = false;
        }, 0.3f);
    }

    private void OnFinishOneTurn()
    {
        if(this._readyExit) 
        {
            return;
        }
		selectedPanel.Hide();
        resultPanel.Show();
    }

    /// <summary>
    /// Builds a pooled line, places it horizontally in the free width and starts it just below the
    /// bottom edge, at y -rootHeight.
    /// </summary>
    void CreateLine(string lineStr, string designWord, int designWordBeginIndex) 
    {
        var rootWidth = this.contentRoot.sizeDelta.x;
        var lineWord = _wordPool.GetFromPool();
        lineWord.onRelease = this.OnLineRelease;
        _lineWords.Add(lineWord);
        lineWord.set = this.setting.abcSet;
        lineWord.transform.SetParent(contentRoot.transform);
        lineWord.transform.localScale = Vector3.one;
        lineWord.panel = this;
        lineWord.designWord = designWord;
        lineWord.designWordBeginIndex = designWordBeginIndex;
        lineWord.CreateLine(lineStr);
        var rectTf = (RectTransform)lineWord.transform;
        var remainSpace = rootWidth - lineWord.Width;
        var randWidth = 0f;
        if(remainSpace > 0) 
        {
            if(setting.randAnchorPos)
            {
                randWidth = UnityEngine.Random.Range(0, remainSpace);
            }
            else 
            {
                randWidth = remainSpace * 0.5f;
            }
        }
        lineWord.gameObject.SetActive(true);
        var rootHeight = this.contentRoot.sizeDelta.y;
        rectTf.anchoredPosition = new Vector2(randWidth, -rootHeight);
    }

    /// <summary>
    /// Callback given to each line, so lines released elsewhere leave the list.
    /// </summary>
    private void OnLineRelease(UIScrollLineWord line) 
    {
        _lineWords.Remove(line);
    }

    public void ClearAllLines() 
    {
        for(int i = _lineWords.Count - 1; i >= 0; i--)
        {
            _lineWords[i].Release();
        }
        _lineWords.Clear();
    }

    /// <summary>
    /// Pads the drawn word with random letters up to maxAbcPerLine and inserts the word at a random
    /// index. Example: maxAbcPerLine 10 and a 3-letter word give 7 random letters and an index from
    /// 0 to 7; index 2 places the word at characters 2..4. A word at or over the limit fills the
    /// line alone at index 0.
    /// </summary>
    void RandCreateLine()
    {
        var designWord = this._wordCreator.GetOneWord();
        var randCount = this.setting.maxAbcPerLine - designWord.Length;
        var designWordBeginIndex = 0;
        var totalStr = designWord;
        if (randCount > 0) 
        {
            var randStr = CreateRandStr(randCount);
            var randBeginIndex = UnityEngine.Random.Range(0, randStr.Length + 1);
            totalStr = randStr.Insert(randBeginIndex, totalStr);
            designWordBeginIndex = randBeginIndex;
        }

        this.CreateLine(totalStr, designWord, designWordBeginIndex);
    }
    /// <summary>
    /// 创建随机字符串
    /// </summary>
    /// <param name="count">Count.</param>
    string CreateRandStr(int count)
    {
        var randStr = string.Empty;
        var beginCode = (int)'a';
        // Random.Range on ints excludes the upper bound, so the codes cover 'a' to 'z'.
        var endCode = beginCode + 26;
        for (var i = 0; i < count; i++) {
            var randCharCode = UnityEngine.Random.Range(beginCode, endCode);
            var randChar = (char)randCharCode;
            randStr += randChar;
        }
        return randStr;
    }

    void Update() 
    {
        if(debug)
        {
            debug = false;
            this.ReadyAndBegin();
        }
        if(resultPanelDebugShow)
        {
            resultPanelDebugShow = false;
            this.resultPanel.Show();
        }
        if(clear) 
        {
            clear = false;
            this.ClearAllLines();
            this.autoCreate = false;
            this.scroll = false;
        }
        if(!_paused)
        {
            // Scrolling and the round timer stop while paused or while the float panel is shown.
            if(UIFloatPanel.Instance == null
                || !UIFloatPanel.Instance.gameObject.activeSelf)
            {
                if(scroll)
                {
                    ScrollAllLines();
                    if(autoCreate)
                    {
                        //倒计时 当倒计时到时间 且没有滚动中的单词时，结束本轮
                        _nowTotalTime += Time.deltaTime;
                        // A turnTime of 0 or less means no time limit. Example: scrollSpeed 100
                        // and lineHeight 100 spawn about one line per second.
                        if(turnTime <= 0 || _nowTotalTime < turnTime)
                        {
                            var deltaY = scrollSpeed * Time.deltaTime;
                            _totalScrollY += deltaY;
                            if(_totalScrollY > lineHeight)
                            {
                                _totalScrollY = 0;
                                this.RandCreateLine();
                            }
                        }
                        else if(_lineWords.Count == 0) 
                        {
                            autoCreate = false;
                            _nowTotalTime = 0;
                            this.OnFinishOneTurn();
                        }
                    }
                }
            }
        }
		// Escape opens the pause panel whenever input is enabled, even while the round is paused.
		if(Input.GetKeyDown(KeyCode.Escape) && UIEventSystem.EnableInput)
		{
			UIMovement.GetInstance().UI_MyMoveIn(PausedPanel.Instance.Scaler);
			Aux_BtnAni.grpIn("PausedButton", null);
			PausedPanel.Instance.UIManager.mode = SettingMode.playScene;
		}
    }

    /// <summary>
    /// Moves each line up by scrollSpeed times the frame time and releases any line above
    /// lineHeight; iterating backwards keeps RemoveAt safe.
    /// </summary>
    private void ScrollAllLines()
    {
        var deltaY = scrollSpeed * Time.deltaTime;
        for (int i = _lineWords.Count - 1; i >= 0; i--)
        {
            var line = _lineWords[i];
            RectTransform lineT = (RectTransform)line.transform;
            var lineTPos = lineT.anchoredPosition;
            lineTPos.y += deltaY;
            if (lineTPos.y > this.lineHeight)
            {     
                _lineWords.RemoveAt(i);
                line.Release();
            }
            else
            {
                lineT.anchoredPosition = lineTPos;
            }
        }
    }

    void OnDestroy() 
    {
        // Flags both pools as banned; pooled objects are not released here.
        this._abcPool.ban = true;
        this._wordPool.ban = true;
    }

}

/// <summary>
/// Inspector settings for line building: letters per line, the word length range used by the word
/// creator, horizontal placement, and the letter settings passed to each line.
/// </summary>
[Serializable]
public class CreateWordsSetting
{
    [Header("是否随机位置")]
    public bool randAnchorPos;
    [Header("每行最大字母个数")]
    public int maxAbcPerLine = 10;
    [Header("最小单词长度")]
    public int minWordLength = 3;
    [Header("最大单词长度")]
    public int maxWordLength = 6;
    public UIScrollLineAbcSetting abcSet = new UIScrollLineAbcSetting();
}
