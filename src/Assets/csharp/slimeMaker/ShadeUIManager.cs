/*
 * Runs an overlay canvas that walks the player through tutorial steps for NG (swiping a crossword
 * row or column word), extra words, butterflies and stars. Each Show method works out the answer
 * from CreateGameLevel data, dims the screen, copies the relevant grid squares onto the overlay,
 * and draws a dotted path over the letter buttons through DrawDotLine with a finger animation. The
 * matching Hide method or button handler fades all of it out, re-enables input and stores the
 * finished step in PlayerPrefs and NoviceGuidance. Child objects are looked up by name and cached
 * in fields, so Hide methods depend on the Show call before them. The methods also share the
 * shadeSquare, mapIndexs, fingerAni and isHideFlag state.
 */
using DG.Tweening;
using Spine.Unity;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ShadeUIManager : MonoBehaviour
{
    /// <summary>
    /// Set by whichever runs first: the Instance getter, the AsyPreLoad callback or the first
    /// Awake. Later Awake calls leave it unchanged.
    /// </summary>
    private static ShadeUIManager _instance;

    /// <summary>
    /// Cached children of this canvas, found with transform.Find when first needed. ExtraWordButton
    /// and EwText are only found in ShowExtraWordSecond. SelectedWordsRawImageBg holds a prefab
    /// copy created there and destroyed by OkEwButton.
    /// </summary>
    private GameObject HintImage = null;
    private GameObject BigImage = null;
    private GameObject ExtraWordButton = null;
    private GameObject EwText = null;
    private GameObject SelectedWordsRawImageBg = null;
    private GameObject SelectedWordsRawImage = null;
    private GameObject TopImage = null;
    private GameObject CircularImage = null;

    /// <summary>
    /// Found when first needed by ShowButterfly or OkBfButtonClick.
    /// </summary>
    private GameObject OkBfButton = null;

    /// <summary>
    /// Easing for the hint panel sliding in (ShowHintCurve) and sliding out (HideHintCurve). The
    /// butterfly and star slides use DOTween's default ease instead.
    /// </summary>
    public AnimationCurve ShowHintCurve;
    public AnimationCurve HideHintCurve;

    /// <summary>
    /// 是否显示NG的返回值
    /// </summary> 
    private bool showVertical = false;

    /// <summary>
    /// 手指动画
    /// </summary>
    GameObject fingerAni = null;

    /// <summary>
    /// 是否隐藏(看两遍)
    /// </summary>
    public int isHideFlag = 0;

    /// <summary>
    /// Shared length in seconds of nearly every fade and slide here. The butterfly flight uses four
    /// times this value, which is 2 seconds.
    /// </summary>
    private float shadeDuration = 0.5f;

    /// <summary>
    /// NG的答案
    /// </summary> 
    [HideInInspector]
    public string ExtraWordAnswer = string.Empty;

    /// <summary>
    /// NG的答案
    /// </summary> 
    [HideInInspector]
    public string LegAnswer = string.Empty;

    /// <summary>
    /// NG的答案
    /// </summary> 
    [HideInInspector]
    public string GelAnswer = string.Empty;

    /// <summary>
    /// ng的答案
    /// </summary> 
    [HideInInspector]
    public string StarAnswer = string.Empty;

    /// <summary>
    /// ng的答案
    /// </summary> 
    [HideInInspector]
    public string butterflyAnswer = string.Empty;

    /// <summary>
    /// Set to "OK" by OkBfButtonClick once the butterfly step is dismissed.
    /// </summary>
    [HideInInspector]
    public string OKBf = string.Empty;

    /// <summary>
    /// Letter copies shown in the extra word panel. OkEwButton fades and destroys each one.
    /// </summary>
    List<GameObject> selWordsTemp = new List<GameObject>();
    /// <summary>
    /// Indices into CreateGameLevel.map for the cells being highlighted. ShowNg and ShowButterfly
    /// rebuild this list.
    /// </summary>
    List<int> mapIndexs = new List<int>();
    /// <summary>
    /// Overlay copies of grid squares. The Hide methods and OkBfButtonClick fade them out, and
    /// RandomDisplay reassigns this field when it finishes.
    /// </summary>
    List<GameObject> shadeSquare = new List<GameObject>();
    /// <summary>
    /// Timings for the star reveal. mapWaitTimer is the pause between squares, time is the base
    /// duration of the word jump and scale, and m_Scale scales the jump height, which is 80 * 1 *
    /// 0.5 = 40 units.
    /// </summary>
    float mapWaitTimer = 0.01f;
    float time = 0.3f;
    float m_Scale = 1f;
    float squareDuration = 0.3f;

    /// <summary>
    /// Backing fields for the lazily found Hint2Image and OkBtt properties.
    /// </summary>
    GameObject _hint2Image = null;
    GameObject _okBtt = null;

	/// <summary>
	/// Created fresh by each ShowButterfly call. OkBfButtonClick moves it under PlayUIManager, so
	/// it stays visible after this overlay is deactivated.
	/// </summary>
	public GameObject butterflyAni = null;
    /// <summary>
    /// PingPongCurve eases the word jump in mapJump. AreaHideCurve eases the square fades in
    /// onDisableAniMap.
    /// </summary>
    public AnimationCurve PingPongCurve;
    public AnimationCurve AreaHideCurve;

    static TweenCallback sq;
    static TweenCallback ss;
	
	/// <summary>
    /// 方法说明:单例实例
    /// </summary>
    public static ShadeUIManager Instance
    {
        get
        {
            // Looks for an existing instance in the scene first. Only if there is none does it
            // create one from the "Prefab/Canvas" "ShadeCanvas" prefab.
            if (null == _instance)
            {
                _instance = FindObjectOfType<ShadeUIManager>();
                if (null == _instance)
                {
                    // The new copy is switched off straight away, so nothing shows until a Show
                    // method activates it.
                    _instance = Instantiate(ResourceManager.LoadMono<ShadeUIManager>("Prefab/Canvas", "ShadeCanvas"));
                    _instance.gameObject.SetActive(false);
                }
            }
            return _instance;
        }
    }

    /// <summary>
    /// Coroutine that loads the same prefab asynchronously when no instance exists yet. It yields
    /// once per frame and only finishes after the loader has invoked the callback.
    /// </summary>
    public static IEnumerator AsyPreLoad()
    {
        if (null == _instance)
        {
            bool wait = true;
            string path = "Prefab/Canvas/ShadeCanvas";
            AsynResourceLoader.Instance.Load<ShadeUIManager>(path, (obj) =>
            {
                // Checked again because the Instance getter may have created an instance while the
                // load was pending.
                if (null == _instance)
                {
                    _instance = Instantiate(obj);
                    _instance.gameObject.SetActive(false);
                }
                wait = false;
            });
            while (wait)
                yield return null;
        }
    }

    /// <summary>
    /// 方法说明:单例实例
    /// </summary>
    private void Awake()
    {
        // Only the first instance claims the singleton and binds its camera. Any later copy stays
        // alive but is never used through Instance.
        if (null == _instance)
        {
            _instance = this;

            Initialize();
        }
    }

    /// <summary>
    /// Found by name once and then cached. If there is no child called "Hint2Image", reading
    /// .gameObject on the null Transform throws.
    /// </summary>
    public GameObject Hint2Image
    {
        get
        {
            if (null == _hint2Image)
            {
                _hint2Image = transform.Find("Hint2Image").gameObject;
            }
            return _hint2Image;
        }
    }

    public GameObject OkBtt
    {
        get
        {
            if (null == _okBtt)
            {
                 _okBtt = transform.Find("OkButton").gameObject;
            }
            return _okBtt;
        }
    }

    /// <summary>
    /// 方法说明:初始化
    /// </summary>
    protected void Initialize()
    {
        // Points the canvas at the main camera. This needs a Canvas component on this object,
        // otherwise GetComponent returns null and the assignment throws.
        GetComponent<Canvas>().worldCamera = Camera.main;
    }

    /// <summary>
    /// 方法说明:获取NG拦截答案
    /// </summary> 
    /// <params name="isHorizontal">
    /// isHorizontal:true 拦截某行(横向拦截)
    /// isHorizontal:false 拦截某列(纵向拦截)
    /// </params>
    /// <returns>
    /// string
    /// </returns>
    private string GetNgAnswer(bool isHorizontal)
    {
        // Returns an empty string unless the level is an NG level. Otherwise it returns the first
        // entry enumerated from the horizontal or vertical head-word dictionary, and empty if that
        // dictionary has no entries.
        string ngAnswer = string.Empty;

        if (!CreateGameLevel.Instance.IsNG())
        {
            return ngAnswer;
        }

        // The foreach-and-break pattern reads just the first entry the dictionary enumeration
        // yields.
        if (isHorizontal)
        {
            foreach (var i in CreateGameLevel.Instance.headWordHorizontalIndex.Keys)
            {
                ngAnswer = CreateGameLevel.Instance.headWordHorizontalIndex[i].ToString();
                break;
            }
        }
        else
        {
            // The vertical lookup goes through PlayUIManager's _CreateGameLevel reference, not
            // through CreateGameLevel.Instance.
            foreach (var i in PlayUIManager.Instance._CreateGameLevel.headWordVerticaIndex.Keys)
            {
                ngAnswer = PlayUIManager.Instance._CreateGameLevel.headWordVerticaIndex[i].ToString();
                break;
            }
        }

        return ngAnswer;
    }

    /// <summary>
    /// Concatenates the map letters at each WordStar cell, in WordStar order. For example, cells
    /// holding A, B and C give "ABC". It is empty when the level is not a star level.
    /// </summary>
    private string GetStarAnswer()
    {
        string starAnswer = string.Empty;

        if (!CreateGameLevel.Instance.IsStar())
        {
            return starAnswer;
        }

        // ShowStar later reads only the first three characters of this string.
        foreach (var i in CreateGameLevel.Instance.dataInfo.WordStar)
        {
            starAnswer += CreateGameLevel.Instance.dataInfo.Map[i];
        }

        return starAnswer;
    }

    /// <summary>
    /// Returns the head word at NoviceGuidance.butterflyNgSeat. It reads the vertical dictionary
    /// when isVerOrHor is true and the horizontal one otherwise. A seat that is not a key throws
    /// KeyNotFoundException.
    /// </summary>
    private string GetButterflyAnswer()
    {
        string butterflyAnswer = string.Empty;

        if (!CreateGameLevel.Instance.IsButterflyGuide())
        {
            return butterflyAnswer;
        }

        if (NoviceGuidance.Instance.isVerOrHor)
        {
            butterflyAnswer = CreateGameLevel.Instance.headWordVerticaIndex[NoviceGuidance.Instance.butterflyNgSeat].ToString();
        }
        else
        {
            butterflyAnswer = CreateGameLevel.Instance.headWordHorizontalIndex[NoviceGuidance.Instance.butterflyNgSeat].ToString();
        }

        return butterflyAnswer;
    }

    /// <summary>
    /// 方法说明:获取ew拦截答案
    /// </summary>  
    /// <returns>
    /// string
    /// </returns>
    private string GetEwAnswer()
    {
        // Splits the level's letters into one-character strings and sorts them. For example, "TEA"
        // becomes ["A","E","T"].
        string answer = string.Empty;

        List<string> collection = new List<string>();
        char c;
        string letters = CreateGameLevel.Instance.dataInfo.Word;
        for (int j = 0; j < letters.Length; j++)
        {
            c = letters[j];
            collection.Add(c.ToString());
        }

        collection.Sort();

        // Words already in the level, uppercased. The search below rejects these, so the result is
        // a bank word that is not one of the level's own words.
        string[] words = CreateGameLevel.Instance.dataInfo.ValidWords.Split('|');

        List<string> Valiwords = new List<string>();
        foreach (var i in words)
        {
            Valiwords.Add(i.ToUpper());
        }
        answer = GetEwAnswer(collection, Valiwords);
        return answer;
    }

    /// <summary>
    /// 方法说明:获取ew拦截答案
    /// </summary>  
    /// <returns>
    /// string
    /// </returns>
    private string GetEwAnswer(List<string> collection, List<string> Valiwords)
    {
        // Tries every ordered pair of distinct letters as a two-letter prefix. Each prefix that is
        // a WordBanks key is extended by the recursive overload, and the first word found is
        // returned. If nothing is found, the result is an empty string.
        string answer = string.Empty;

        for (int i = 0; i < collection.Count; i++)
        {
            answer = collection[i];
            List<int> recordIndex = new List<int>();
            recordIndex.Add(i);
            for (int j = 0; j < collection.Count; j++)
            {
                if (i == j)
                    continue;
                answer = collection[i];
                answer += collection[j];
                // WordBanks keys are uppercase two-letter prefixes. With ["A","E","T"], the pair
                // i=0, j=2 tries "AT".
                if (GameData.Instance.WordBanks.ContainsKey(answer.ToUpper()))
                {
                    recordIndex.Add(j);
                    // The current answer is passed both as the bank key and as the ref value to
                    // extend. On success it has grown into the full word, for example "AT"
                    // becoming "ATE".
                    if (GetEwAnswer(collection, Valiwords, recordIndex, answer, ref answer))
                    {
                        return answer;
                    }
                    // After a failed extension the used-index list is reset to just the first
                    // letter before the next second letter is tried.
                    recordIndex.Clear();
                    recordIndex.Add(i);
                }
            }
        }

        return answer = string.Empty;
    }

    /// <summary>
    /// 方法说明:获取ew拦截答案
    /// </summary>  
    /// <returns>
    /// string
    /// </returns>
    private bool GetEwAnswer(List<string> collection, List<string> Valiwords, List<int> record, string head, ref string value)
    {
        // Depth-first search that appends unused letters to value. It returns true once a
        // candidate is in the prefix's bank word list and not already a level word, and on success
        // it stores that candidate in value.
        bool found = false;

        // Once every letter is used (value as long as the letter list), there is nothing left to
        // append.
        if (value.Length == collection.Count)
            return found;

        string v = value;

        // Each unused letter is tested first as a direct extension. Only then does the search go
        // deeper, so along each branch shorter words are found before longer ones.
        for (int i = 0; i < collection.Count; i++)
        {
            if (record.Contains(i))
                continue;
            v += collection[i];
            // Bank words are compared in lowercase, and level words in uppercase. With head "AT",
            // appending "E" checks "ate" against WordBanks["AT"].ValidWords.
            if (GameData.Instance.WordBanks[head].ValidWords.Contains(v.ToLower()) && !Valiwords.Contains(v.ToUpper()))
            {
                value = v;
                found = true;
                return found;
            }
            // The letter is marked used before recursing, and v is passed by ref so the deeper
            // call can extend it.
            record.Add(i);
            if (GetEwAnswer(collection, Valiwords, record, head, ref v))
            {
                value = v;
                found = true;
                return found;
            }
            // Backtracks: the letter is unmarked and v is restored to the prefix, so the next
            // letter starts from the same point.
            record.Remove(i);
            v = value;
        }
        return found;
    }

    /// <summary>
    /// 方法说明:EW按钮点击事件
    /// </summary>  
    public void EwButtonClick()
    {
        // Needs HintImage and ExtraWordButton, which ShowExtraWordSecond caches. Other hint texts
        // are hidden so only the extra word text stays in the panel.
        HintImage.transform.Find("LegText").gameObject.SetActive(false);
        HintImage.transform.Find("GelText").gameObject.SetActive(false);
        HintImage.transform.Find("BfText").gameObject.SetActive(false);
        HintImage.transform.Find("StarText").gameObject.SetActive(false);

        Hint2Image.SetActive(true);

        // Hint2Image jumps to Y 788 and slides down to Y 251.
        Hint2Image.GetComponent<RectTransform>().anchoredPosition = new Vector2(30, 788);
        Hint2Image.GetComponent<RectTransform>().DOAnchorPosY(251, shadeDuration).SetEase(ShowHintCurve);

        // The OK button appears only after the extra word button has finished its exit animation.
        ExtraWordButton.GetComponent<Aux_BtnAni>().ui_out(() =>
        {
            OkBtt.SetActive(true);
        });
    }

    /// <summary>
    /// 方法说明:OK按钮点击事件
    /// </summary>  
    public void OkEwButton()
    {
        // Closes the extra word guide. Input is re-enabled at once, while the visuals fade over
        // shadeDuration.
        CreateGameLevel.Instance.SetButtonEnable(true);
        if (null == BigImage)
        {
            BigImage = transform.Find("BigImage").gameObject;
        }

        if (null == HintImage)
        {
            HintImage = transform.Find("HintImage").gameObject;
        }

        // BigImage is deactivated only once its fade has finished, so the dim fades out rather
        // than vanishing.
        BigImage.GetComponent<Image>().DOFade(0f, shadeDuration).OnComplete(() =>
        {
            BigImage.SetActive(false);
        });

        HintImage.GetComponent<RectTransform>().DOAnchorPosY(809, shadeDuration).SetEase(HideHintCurve);
        Hint2Image.GetComponent<RectTransform>().DOAnchorPosY(809, shadeDuration).SetEase(HideHintCurve);

        // Restores the bottle's renderer order to 2 after ShowExtraWord raised it to 4.
        PlayUIManager.Instance.bottle.ChangeRendererOrderTo(2);

        OkBtt.GetComponent<Aux_BtnAni>().ui_out(null);

        // When the panel copy from ShowExtraWordSecond has faded out, the whole overlay is
        // deactivated and the copy destroyed. This requires ShowExtraWordSecond to have run first.
        SelectedWordsRawImageBg.GetComponent<Image>().DOFade(0f, shadeDuration).OnComplete(() =>
        {
            gameObject.SetActive(false);
            Destroy(SelectedWordsRawImageBg);
        });

        // Each letter copy fades and then destroys itself. The lambda captures the loop variable,
        // and each foreach iteration gets its own.
        foreach (var i in selWordsTemp)
        {
            i.GetComponent<Image>().DOFade(0f, shadeDuration).OnComplete(() =>
            {
                Destroy(i);
            });
        }

        /// <summary>
        /// 新手引导数据处理
        /// </summary> 
        PlayerPrefs.SetInt("isExtraWord", 1);
        // Together with the "isExtraWord" PlayerPrefs key set just above, this marks the extra
        // word guide as done.
        NoviceGuidance.Instance.isExtraWord = true;
    }

    private void Update()
    {
        // Pressing A replays the NG guide and starts the finger movement.
        if (Input.GetKeyDown(KeyCode.A))
        {
            Debug.Log("测试...");
            ShowNg();
            DrawDotLine.Instance.FingerMove();
        }
    }

    /// <summary>
    /// 方法说明:显示点线引导NG
    /// </summary> 
    public void ShowNg()
    {
        // Only NG levels show this guide. Each call shows one word: the horizontal word on the
        // first pass and the vertical word on the second.
        if (CreateGameLevel.Instance.IsNG())
        {
            // LegAnswer is the first horizontal head word and GelAnswer the first vertical one.
            // Both are recomputed on every call.
            LegAnswer = GetNgAnswer(true);
            GelAnswer = GetNgAnswer(false);
            // When there is no horizontal word on the first pass, the first pass counts as done.
            // For example, with no horizontal entries isHideFlag becomes 1 and the vertical word
            // is shown with the Gel text, and a single HideNg then finishes the guide.
            if (LegAnswer.Length < 1 && isHideFlag == 0) /// 代表纵向拦截
            {
                isHideFlag++;
                showVertical = true;
            }
            // Lifts the play area's selected-words strip above the overlay, at sorting order 4.
            SetSwr(4);
            List<Vector3> selectWords = new List<Vector3>();

            // Only the first vertical entry is used because of the break at the end of the outer
            // loop.
            if (showVertical)
            {
                mapIndexs.Clear();
                foreach (var i in CreateGameLevel.Instance.headWordVerticaIndex.Keys)
                {
                    for (int j = 0; j < CreateGameLevel.Instance.headWordVerticaIndex[i].Length; j++)
                    {
                        char c = CreateGameLevel.Instance.headWordVerticaIndex[i][j];

                        // Vertical cells step down one row per letter. For example, key 3 in a
                        // grid with X = 5 gives cells 3, 8 and 13 for a three-letter word.
                        mapIndexs.Add(i + j * CreateGameLevel.Instance.dataInfo.X);

                        foreach (var l in CreateGameLevel.Instance.words)
                        {
                            // Each letter takes the first letter button with a matching name whose
                            // position is not yet in the list. Repeated letters therefore map to
                            // different buttons.
                            if (c.ToString().ToUpper() == l.GetComponent<Picture>().ImageName.ToUpper() && !selectWords.Contains(l.transform.position))
                            {
                                selectWords.Add(l.transform.position);
                                break;
                            }
                        }
                    }
                    break;
                }
            }
            else
            {
                mapIndexs.Clear();
                foreach (var i in CreateGameLevel.Instance.headWordHorizontalIndex.Keys)
                {
                    for (int j = 0; j < CreateGameLevel.Instance.headWordHorizontalIndex[i].Length; j++)
                    {
                        char c = CreateGameLevel.Instance.headWordHorizontalIndex[i][j];

                        // Horizontal cells are consecutive indices. For example, key 7 with a
                        // three-letter word gives 7, 8 and 9.
                        mapIndexs.Add(i + j);

                        foreach (var l in CreateGameLevel.Instance.words)
                        {
                            if (c.ToString().ToUpper() == l.GetComponent<Picture>().ImageName.ToUpper() && !selectWords.Contains(l.transform.position))
                            {
                                selectWords.Add(l.transform.position);
                                break;
                            }
                        }
                    }
                    break;
                }
                // After the horizontal word is shown, the next call shows the vertical word.
                showVertical = true;
            }

            Image temp = null;
            gameObject.SetActive(true);
            CreateGameLevel.Instance.SetButtonEnable(false);
            // Removes square copies left over from an earlier pass before making new ones.
            foreach (var i in transform.GetComponentsInChildren<Square>())
            {
                Destroy(i.gameObject);
            }

            shadeSquare.Clear();
            // Each highlighted cell is copied and placed over the original. The copy's word is
            // cleared, it gets the "Empty" theme and is sized to squareWidth, then it fades in
            // from alpha 0 above the dim.
            foreach (var i in mapIndexs)
            {
                GameObject squareCopy = Instantiate(CreateGameLevel.Instance.map[i]);
                squareCopy.transform.SetParent(transform);
                squareCopy.transform.localScale = Vector3.one;
                temp = squareCopy.GetComponent<Image>();
                squareCopy.GetComponent<Square>().word = string.Empty;
                squareCopy.GetComponent<Square>().SquareBgColor = "Empty";
                squareCopy.GetComponent<Square>().ExcuteThemes();
                squareCopy.GetComponent<Image>().color = new Color(temp.color.r, temp.color.g, temp.color.b, 0f);
                squareCopy.GetComponent<RectTransform>().sizeDelta = new Vector2(CreateGameLevel.Instance.squareWidth, CreateGameLevel.Instance.squareWidth);
                squareCopy.transform.position = CreateGameLevel.Instance.map[i].transform.position;
                squareCopy.GetComponent<Image>().DOFade(1f, shadeDuration);
                shadeSquare.Add(squareCopy);
            }

            if (null == TopImage)
            {
                TopImage = transform.Find("TopImage").gameObject;
            }

            if (null == CircularImage)
            {
                CircularImage = transform.Find("CircularImage").gameObject;
            }

            if (null == BigImage)
            {
                BigImage = transform.Find("BigImage").gameObject;
            }

            // TopImage and CircularImage start fully transparent and fade to half opacity.
            // BigImage is hidden because this guide uses these two images as its dim instead.
            temp = TopImage.GetComponent<Image>();

            temp.color = new Color(temp.color.r, temp.color.g, temp.color.b, 0f);

            temp = CircularImage.GetComponent<Image>();

            temp.color = new Color(temp.color.r, temp.color.g, temp.color.b, 0f);

            BigImage.SetActive(false);
            CircularImage.SetActive(true);
            TopImage.SetActive(true);
            TopImage.GetComponent<Image>().DOFade(0.5f, shadeDuration);
            CircularImage.GetComponent<Image>().DOFade(0.5f, shadeDuration);
            // The dotted line fades from transparent white to opaque white.
            DrawDotLine.Instance.GetComponent<LineRenderer>().DOColor(new Color2(new Color(1, 1, 1, 0), new Color(1, 1, 1, 0)), new Color2(new Color(1, 1, 1, 1), new Color(1, 1, 1, 1)),
                shadeDuration);

            // Old points are cleared and the new ones set before drawing, so the line follows only
            // the current word's letter buttons.
            DrawDotLine.Instance.ClearLine();
            DrawDotLine.Instance.InitM_Points(selectWords);
            DrawDotLine.Instance.DrawLine();

            // The finger animation is created once and handed to DrawDotLine. The extra word and
            // star guides reuse it.
            if (null == fingerAni)
            {
                fingerAni = Instantiate(ResourceManager.LoadObject("Prefab", "FingerAnimation") as GameObject);
                fingerAni.transform.SetParent(transform);
                fingerAni.transform.localScale = Vector3.one;
                DrawDotLine.Instance.FingerAni = fingerAni;
            }
            DrawDotLine.Instance.FingerMove();

            if (null == HintImage)
            {
                HintImage = transform.Find("HintImage").gameObject;
            }

            HintImage.transform.Find("LegText").GetComponent<Text>().text = "Swipe'" + LegAnswer + "' <color=#d46a0c>to fill the menu!</color>";

            HintImage.transform.Find("GelText").GetComponent<Text>().text = "Nice! <color=#000000>Swipe '" + GelAnswer + "'</color>\r\nto complete the menu!";

            // Before the first hide the Leg text is shown, afterwards the Gel text.
            if (isHideFlag == 0)
            {
                HintImage.transform.Find("LegText").gameObject.SetActive(true);
                HintImage.transform.Find("GelText").gameObject.SetActive(false);
                HintImage.transform.Find("EwText").gameObject.SetActive(false);
                HintImage.transform.Find("BfText").gameObject.SetActive(false);
                HintImage.transform.Find("StarText").gameObject.SetActive(false);
            }
            else
            {
                HintImage.transform.Find("LegText").gameObject.SetActive(false);
                HintImage.transform.Find("GelText").gameObject.SetActive(true);
                HintImage.transform.Find("EwText").gameObject.SetActive(false);
                HintImage.transform.Find("BfText").gameObject.SetActive(false);
                HintImage.transform.Find("StarText").gameObject.SetActive(false);
            }
            HintImage.gameObject.SetActive(true);
            HintImage.transform.SetAsLastSibling();

            // The hint starts at Y 809, the same Y the Hide methods slide it back to, and eases
            // down to Y 66.
            HintImage.GetComponent<RectTransform>().anchoredPosition = new Vector2(-30, 809);
            HintImage.GetComponent<RectTransform>().DOAnchorPosY(66, shadeDuration).SetEase(ShowHintCurve);
        }
    }

    /// <summary>
    /// Gives the play area's SelectedWordsRawImageBg its own Canvas with overrideSorting, so it
    /// draws at the given sorting order above this overlay. DestoryComponent removes that Canvas
    /// again.
    /// </summary>
    private void SetSwr(int value)
    {
        GameObject temp = PlayUIManager.Instance.CrosswordAreaImage.transform.Find("SelectedWordsRawImageBg").gameObject;
        temp.AddComponent(typeof(Canvas));
        temp.GetComponent<Canvas>().overrideSorting = true;
        temp.GetComponent<Canvas>().sortingOrder = value;
    }

    /// <summary>
    /// Removes the Canvas that SetSwr added, putting the strip back to its normal draw order.
    /// </summary>
    private void DestoryComponent()
    {
        GameObject temp = PlayUIManager.Instance.CrosswordAreaImage.transform.Find("SelectedWordsRawImageBg").gameObject;
        Destroy(temp.GetComponent<Canvas>());
    }

    /// <summary>
    /// Returns the TopImage fade tween so the caller can wait on it, or null when the level is not
    /// an extra word level. It needs TopImage, CircularImage and fingerAni, which ShowExtraWord
    /// sets.
    /// </summary>
    public Tween HideExtraWord()
    {
        Tween t = null;

        if (CreateGameLevel.Instance.IsExtraWord())
        {
            DestoryComponent();
            t = TopImage.GetComponent<Image>().DOFade(0f, shadeDuration);
            CircularImage.GetComponent<Image>().DOFade(0f, shadeDuration);
            fingerAni.transform.DOKill();
            // Stops the finger's movement tweens and plays "tc" once. When that animation
            // completes, FingerHide_Complete starts the second stage of the extra word guide.
            fingerAni.GetComponent<SkeletonAnimation>().AnimationState.SetAnimation(0, "tc", false).Complete += FingerHide_Complete;
            // The line fades back to transparent and is cleared only when the fade ends.
            DrawDotLine.Instance.GetComponent<LineRenderer>().DOColor(new Color2(new Color(1, 1, 1, 1), new Color(1, 1, 1, 1)),
                new Color2(new Color(1, 1, 1, 0), new Color(1, 1, 1, 0)), shadeDuration).OnComplete(() =>
                {
                    DrawDotLine.Instance.ClearLine();
                });
        }

        return t;
    }

    /// <summary>
    /// 方法说明:显示点线引导ExtraWord
    /// </summary> 
    public void ShowExtraWord()
    {
        // The answer is computed before the level check, so it is refreshed even on levels without
        // this guide.
        ExtraWordAnswer = GetEwAnswer();

        if (CreateGameLevel.Instance.IsExtraWord())
        {
            SetSwr(4);
            List<Vector3> selectWords = new List<Vector3>();
            int j = 0;
            // Scans the letter buttons in order and takes each one that matches the next needed
            // letter, rescanning until all letters are found. For answer "ATE" with buttons T, E,
            // A, the first pass picks A, and the second pass picks T, then E.
            while (true)
            {
                foreach (var i in CreateGameLevel.Instance.words)
                {
                    if (ExtraWordAnswer[j].ToString().ToUpper() == i.GetComponent<Picture>().ImageName.ToUpper())
                    {
                        ++j;
                        selectWords.Add(i.transform.position);
                        if (j == ExtraWordAnswer.Length)
                        {
                            break;
                        }
                    }
                }
                if (j == ExtraWordAnswer.Length)
                {
                    break;
                }
            }

            Image temp = null;

            CreateGameLevel.Instance.SetButtonEnable(false);
            if (null == TopImage)
            {
                TopImage = transform.Find("TopImage").gameObject;
            }

            if (null == CircularImage)
            {
                CircularImage = transform.Find("CircularImage").gameObject;
            }

            if (null == BigImage)
            {
                BigImage = transform.Find("BigImage").gameObject;
            }

            temp = TopImage.GetComponent<Image>();

            temp.color = new Color(temp.color.r, temp.color.g, temp.color.b, 0f);

            temp = CircularImage.GetComponent<Image>();

            temp.color = new Color(temp.color.r, temp.color.g, temp.color.b, 0f);

            gameObject.SetActive(true);
            CircularImage.SetActive(true);
            TopImage.SetActive(true);
            BigImage.SetActive(false);
            TopImage.GetComponent<Image>().DOFade(0.5f, shadeDuration);
            CircularImage.GetComponent<Image>().DOFade(0.5f, shadeDuration);

            // Raises the bottle to order 4 while the guide is up. OkEwButton sets it back to 2.
            PlayUIManager.Instance.bottle.ChangeRendererOrderTo(4);
            DrawDotLine.Instance.GetComponent<LineRenderer>().DOColor(new Color2(new Color(1, 1, 1, 0), new Color(1, 1, 1, 0)), new Color2(new Color(1, 1, 1, 1), new Color(1, 1, 1, 1)),
                shadeDuration);

            DrawDotLine.Instance.ClearLine();
            DrawDotLine.Instance.InitM_Points(selectWords);
            DrawDotLine.Instance.DrawLine();

            if (null == fingerAni)
            {
                fingerAni = Instantiate(ResourceManager.LoadObject("Prefab", "FingerAnimation") as GameObject);
                fingerAni.transform.SetParent(transform);
                fingerAni.transform.localScale = Vector3.one;
                DrawDotLine.Instance.FingerAni = fingerAni;
            }
            DrawDotLine.Instance.FingerMove();
        }
    }

    /// <summary>
    /// Returns the word the NG hint currently asks for: LegAnswer before the first hide, GelAnswer
    /// after it.
    /// </summary>
    public string GetNgAnswer()
    {
        return Instance.isHideFlag == 0 ? Instance.LegAnswer : Instance.GelAnswer;
    }

    /// <summary>
    /// Spine completion handler attached in HideExtraWord. It moves the extra word guide to its
    /// second stage.
    /// </summary>
    private void FingerHide_Complete(Spine.TrackEntry trackEntry)
    {
        ShowExtraWordSecond();
    }

    /// <summary>
    /// Second stage of the extra word guide. It adds a full BigImage dim, slides the hint from Y
    /// 809 to 472 with EwText, shows the extra word button and builds a panel that spells the
    /// answer.
    /// </summary>
    private void ShowExtraWordSecond()
    {
        if (CreateGameLevel.Instance.IsExtraWord())
        {
            if (null == BigImage)
            {
                BigImage = transform.Find("BigImage").gameObject;
            }
            if (null == HintImage)
            {
                HintImage = transform.Find("HintImage").gameObject;
            }
            if (null == EwText)
            {
                EwText = HintImage.transform.Find("EwText").gameObject;
            }
            if (null == ExtraWordButton)
            {
                ExtraWordButton = transform.Find("ExtraWordButton").gameObject;
            }

            Image temp = null;
            // TopImage is made fully transparent at once instead of waiting for the fade
            // HideExtraWord started.
            temp = TopImage.GetComponent<Image>();
            temp.color = new Color(temp.color.r, temp.color.g, temp.color.b, 0f);

            BigImage.SetActive(true);
            BigImage.GetComponent<Image>().DOFade(0.5f, shadeDuration);

            gameObject.SetActive(true);
            HintImage.SetActive(true);
            EwText.SetActive(true);

            HintImage.transform.Find("LegText").gameObject.SetActive(false);
            HintImage.transform.Find("GelText").gameObject.SetActive(false);
            HintImage.transform.Find("BfText").gameObject.SetActive(false);
            HintImage.transform.Find("StarText").gameObject.SetActive(false);
            ExtraWordButton.SetActive(true);

            HintImage.GetComponent<RectTransform>().anchoredPosition = new Vector2(-30, 809);
            HintImage.GetComponent<RectTransform>().DOAnchorPosY(472, shadeDuration).SetEase(ShowHintCurve);

            // A fresh copy of the strip prefab is placed at the same position as the play area's
            // strip and holds copies of the answer letters.
            SelectedWordsRawImageBg = Instantiate(ResourceManager.LoadObject("Prefab", "SelectedWordsRawImageBg") as GameObject);
            SelectedWordsRawImage = SelectedWordsRawImageBg.transform.Find("SelectedWordsRawImage").gameObject;
            SelectedWordsRawImageBg.transform.SetParent(transform);
            SelectedWordsRawImageBg.transform.localScale = Vector3.one;

            GameObject areaWordsBg = PlayUIManager.Instance.CrosswordAreaImage.transform.Find("SelectedWordsRawImageBg").gameObject;
            SelectedWordsRawImageBg.transform.position = areaWordsBg.transform.position;

            // The panel is sized from its letters. Each letter is given a height of 70 and adds 5
            // of spacing, and the background adds another 100 of width.
            float allSelWordsWidthByBg = 0;
            float allSelWordsWidthBySwr = 0;
            float selWordWidthByBg = 100;
            float selWordsRawImageBgHeight = 107;
            float selWordsRawImageHeight = 70;

            for (int i = 0; i < ExtraWordAnswer.Length; i++)
            {
                GameObject selectWord = null;
                foreach (var j in CreateGameLevel.Instance.words)
                {
                    // Compared against the exact ImageName without uppercasing it, unlike the
                    // other lookups here.
                    if (ExtraWordAnswer[i].ToString().ToUpper() == j.GetComponent<Picture>().ImageName)
                    {
                        selectWord = Instantiate(j);
                        break;
                    }
                }
                selectWord.transform.SetParent(SelectedWordsRawImage.transform);
                selectWord.GetComponent<Picture>().ImageName = ExtraWordAnswer[i].ToString().ToUpper();
                selectWord.GetComponent<Image>().color = new Color32(255, 182, 95, 0);
                selectWord.GetComponent<Picture>().alpha = 0;
                selectWord.transform.localEulerAngles = Vector3.zero;
                selectWord.GetComponent<Picture>().enabled = false;
                selectWord.GetComponent<Transform>().GetComponent<RectTransform>().localScale = Vector3.one;
                // Scales each letter to height 70 while keeping its aspect. For example, a 140 ×
                // 140 letter gets ratio 0.5 and becomes 70 × 70.
                float ratio = selWordsRawImageHeight / selectWord.transform.GetComponent<RectTransform>().sizeDelta.y;
                float selectWordWidth = selectWord.GetComponent<RectTransform>().sizeDelta.x;
                float selectWordHeight = selectWord.GetComponent<RectTransform>().sizeDelta.y;
                selectWord.GetComponent<RectTransform>().sizeDelta = new Vector3(selectWordWidth * ratio, selectWordHeight * ratio);
                allSelWordsWidthBySwr += selectWord.GetComponent<RectTransform>().sizeDelta.x;
                allSelWordsWidthBySwr += 5;
                selectWord.GetComponent<Image>().DOFade(1f, shadeDuration);
                selWordsTemp.Add(selectWord);
            }
            // With three letters each 70 wide, the sum is 3 × 75 = 225. The inner image becomes
            // 225 × 107 and the background 325 × 107.
            selWordWidthByBg += allSelWordsWidthBySwr;
            allSelWordsWidthByBg += allSelWordsWidthBySwr;
            SelectedWordsRawImage.GetComponent<RectTransform>().sizeDelta = new Vector3(allSelWordsWidthByBg, selWordsRawImageBgHeight);
            SelectedWordsRawImageBg.GetComponent<RectTransform>().sizeDelta = new Vector3(selWordWidthByBg, selWordsRawImageBgHeight);
        }
    }

    /// <summary>
    /// 方法说明:隐藏NG
    /// </summary> 
    public Tween HideNg()
    {
        // Hides one NG pass. It returns the CircularImage fade tween, or null when the level is
        // not NG or both passes are done.
        Tween t = null;

        // Requires ShowNg to have run, which sets TopImage, CircularImage and fingerAni.
        if (CreateGameLevel.Instance.IsNG() && isHideFlag < 2)
        {
            DestoryComponent();
            foreach (var i in shadeSquare)
            {
                i.GetComponent<Image>().DOFade(0f, shadeDuration).OnComplete(() =>
                {
                    Destroy(i.gameObject);
                });
            }
            TopImage.GetComponent<Image>().DOFade(0f, shadeDuration);
            // Unlike HideExtraWord and HideStar, the line is not cleared here until both passes
            // are done.
            t = CircularImage.GetComponent<Image>().DOFade(0f, shadeDuration);
            fingerAni.transform.DOKill();
            fingerAni.GetComponent<SkeletonAnimation>().AnimationState.SetAnimation(0, "tc", false);
            DrawDotLine.Instance.GetComponent<LineRenderer>().DOColor(new Color2(new Color(1, 1, 1, 1), new Color(1, 1, 1, 1)),
                new Color2(new Color(1, 1, 1, 0), new Color(1, 1, 1, 0)), shadeDuration);
            // Counts passes. In a normal run ShowNg shows the horizontal word (flag 0), HideNg
            // sets 1, ShowNg shows the vertical word, and HideNg sets 2.
            isHideFlag++;
            if (null == HintImage)
            {
                HintImage = transform.Find("HintImage").gameObject;
            }
            if (isHideFlag == 0)
            {
                HintImage.transform.Find("LegText").gameObject.SetActive(true);
                HintImage.transform.Find("GelText").gameObject.SetActive(false);
                HintImage.transform.Find("EwText").gameObject.SetActive(false);
            }
            // After the second pass, once the hint has slid out, the dim and line are removed,
            // input returns and the NG guide is stored as done.
            HintImage.GetComponent<RectTransform>().DOAnchorPosY(809, shadeDuration).SetEase(HideHintCurve).OnComplete(() =>
            {
                if (isHideFlag == 2)
                {
                    TopImage.SetActive(false);
                    CircularImage.SetActive(false);
                    DrawDotLine.Instance.ClearLine();
                    HintImage.gameObject.SetActive(false);
                    CreateGameLevel.Instance.SetButtonEnable(true);

                    NoviceGuidance.Instance.isNG = true;
                    PlayerPrefs.SetInt("isNG", 1);
                }
            });
        }
        return t;
    }

    /// <summary>
    /// Requires both images to have been found by an earlier Show call.
    /// </summary>
    public void HideTopAndCircular()
    {
        TopImage.SetActive(false);
        CircularImage.SetActive(false);
    }

    public void HideShade()
    {
        gameObject.SetActive(false);
    }

    /// <summary>
    /// 方法说明:显示Butterfly
    /// </summary> 
    public void ShowButterfly()
    {
        // Shows the butterfly guide. It dims the screen with BigImage, sets the BfText hint with
        // the answer, highlights the answer's cells and flies a butterfly onto the grid.
        if (CreateGameLevel.Instance.IsButterflyGuide())
        {
            butterflyAnswer = GetButterflyAnswer();
            if (null == BigImage)
            {
                BigImage = transform.Find("BigImage").gameObject;
            }
            if (null == HintImage)
            {
                HintImage = transform.Find("HintImage").gameObject;
            }
            if (null == OkBfButton)
            {
                OkBfButton = transform.Find("OkBfButton").gameObject;
            }

            HintImage.transform.Find("BfText").GetComponent<Text>().text = "<color=#000000>Catch butterfly</color> before it flies away.More butterflies you catch,more coins you get!\r\nTry '" +
            butterflyAnswer + "' now!";

            gameObject.SetActive(true);
            BigImage.SetActive(true);
            HintImage.SetActive(true);
            OkBfButton.SetActive(true);

            HintImage.transform.Find("StarText").gameObject.SetActive(false);
            HintImage.transform.Find("EwText").gameObject.SetActive(false);
            HintImage.transform.Find("LegText").gameObject.SetActive(false);
            HintImage.transform.Find("GelText").gameObject.SetActive(false);
            HintImage.transform.Find("BfText").gameObject.SetActive(true);

            Image temp = null;

            temp = BigImage.GetComponent<Image>();
            temp.color = new Color(temp.color.r, temp.color.g, temp.color.b, 0f);
            BigImage.GetComponent<Image>().DOFade(0.5f, shadeDuration);

            HintImage.GetComponent<RectTransform>().anchoredPosition = new Vector2(-30, 809);
            // Slides from Y 809 to Y -80 using the default ease, not ShowHintCurve.
            HintImage.GetComponent<RectTransform>().DOAnchorPosY(-80, shadeDuration);

            mapIndexs.Clear();
            shadeSquare.Clear();
            // The cells use the same index pattern as ShowNg: steps of X for a vertical word and
            // steps of 1 for a horizontal one, starting at butterflyNgSeat.
            int NgSeat = NoviceGuidance.Instance.butterflyNgSeat;
            if (NoviceGuidance.Instance.isVerOrHor)
            {
                for (int j = 0; j < CreateGameLevel.Instance.headWordVerticaIndex[NgSeat].Length; j++)
                {
                    mapIndexs.Add(NgSeat + j * CreateGameLevel.Instance.dataInfo.X);
                }
            }
            else
            {
                for (int j = 0; j < CreateGameLevel.Instance.headWordHorizontalIndex[NgSeat].Length; j++)
                {
                    mapIndexs.Add(NgSeat + j);
                }
            }

            foreach (var i in mapIndexs)
            {
                GameObject squareCopy = Instantiate(CreateGameLevel.Instance.map[i]);
                squareCopy.transform.SetParent(transform);
                squareCopy.transform.localScale = Vector3.one;
                temp = squareCopy.GetComponent<Image>();
                squareCopy.GetComponent<Square>().word = string.Empty;
                squareCopy.GetComponent<Square>().SquareBgColor = "Empty";
                squareCopy.GetComponent<Square>().ExcuteThemes();
                squareCopy.GetComponent<Image>().color = new Color(temp.color.r, temp.color.g, temp.color.b, 0f);
                squareCopy.GetComponent<RectTransform>().sizeDelta = new Vector2(CreateGameLevel.Instance.squareWidth, CreateGameLevel.Instance.squareWidth);
                squareCopy.transform.position = CreateGameLevel.Instance.map[i].transform.position;
                squareCopy.GetComponent<Image>().DOFade(1f, shadeDuration);
                shadeSquare.Add(squareCopy);
            }

            // A new butterfly is created on each call with sorting order 4 and the level's
            // butterfly scale. It then loops the "fei" animation.
            butterflyAni = Instantiate(ResourceManager.LoadObject("Prefab", "ButterflyAnimation") as GameObject);
            butterflyAni.transform.SetParent(transform);
            butterflyAni.GetComponent<Renderer>().sortingOrder = 4;
            float butterflyScale = CreateGameLevel.Instance.GetButterflyScale();
            butterflyAni.transform.localScale = new Vector3(butterflyScale, butterflyScale, butterflyScale);
            // Starts at world position (-619, 141) and flies to the answer's first cell over
            // shadeDuration × 4 seconds.
            butterflyAni.transform.position = new Vector3(-619f, 141f);
            butterflyAni.GetComponent<SkeletonAnimation>().AnimationState.SetAnimation(0, "fei", true);

            Vector3 pos = CreateGameLevel.Instance.map[NoviceGuidance.Instance.butterflyNgSeat].transform.position;

            // On arrival, "xh" is queued on the same track to loop after the current animation.
            butterflyAni.transform.DOMove(pos, shadeDuration * 4).OnComplete(() =>
            {
                butterflyAni.GetComponent<SkeletonAnimation>().AnimationState.AddAnimation(0, "xh", true, 0);
            });
        }
    }

    /// <summary>
    /// Closes the butterfly guide. The overlay is deactivated only once the hint has slid back to Y
    /// 809.
    /// </summary>
    public void OkBfButtonClick()
    {
        if (null == BigImage)
        {
            BigImage = transform.Find("BigImage").gameObject;
        }
        if (null == HintImage)
        {
            HintImage = transform.Find("HintImage").gameObject;
        }
        if (null == OkBfButton)
        {
            OkBfButton = transform.Find("OkBfButton").gameObject;
        }

        BigImage.GetComponent<Image>().DOFade(0f, shadeDuration);
        HintImage.GetComponent<RectTransform>().DOAnchorPosY(809, shadeDuration).OnComplete(() =>
        {
            gameObject.SetActive(false);
        });
        OkBfButton.GetComponent<Aux_BtnAni>().ui_out(null);
        foreach (var i in shadeSquare)
        {
            i.GetComponent<Image>().DOFade(0f, shadeDuration).OnComplete(() =>
            {
                Destroy(i);
            });
        }

        // Moving the butterfly under PlayUIManager keeps it visible after this overlay is
        // deactivated.
        if (null != butterflyAni)
            butterflyAni.transform.SetParent(PlayUIManager.Instance.transform);

        OKBf = "OK";
    }

    /// <summary>
    /// Spine completion handler that hides the whole overlay.
    /// </summary>
    private void ShadeUIManager_Complete(Spine.TrackEntry trackEntry)
    {
        gameObject.SetActive(false);
    }

    /// <summary>
    /// 方法说明:显示点线引导Star
    /// </summary>
    public void ShowStar()
    {
        // Shows the star guide. It dims with TopImage and CircularImage, shows StarText with the
        // answer, draws the path over three letter buttons, and reveals themed copies of the star
        // cells in random order.
        if (CreateGameLevel.Instance.IsStar())
        {
            StarAnswer = GetStarAnswer();
            SetSwr(4);
            Image temp = null;

            CreateGameLevel.Instance.SetButtonEnable(false);
            if (null == TopImage)
            {
                TopImage = transform.Find("TopImage").gameObject;
            }

            if (null == CircularImage)
            {
                CircularImage = transform.Find("CircularImage").gameObject;
            }

            if (null == BigImage)
            {
                BigImage = transform.Find("BigImage").gameObject;
            }

            if (null == HintImage)
            {
                HintImage = transform.Find("HintImage").gameObject;
            }

            HintImage.transform.Find("StarText").GetComponent<Text>().text = "<color=#000000>Stars make a pair.\r\nSwipe '" + StarAnswer + "'</color> to check out.";
            HintImage.transform.Find("LegText").gameObject.SetActive(false);
            HintImage.transform.Find("GelText").gameObject.SetActive(false);
            HintImage.transform.Find("BfText").gameObject.SetActive(false);
            HintImage.transform.Find("EwText").gameObject.SetActive(false);

            HintImage.transform.Find("StarText").gameObject.SetActive(true);
            HintImage.GetComponent<RectTransform>().anchoredPosition = new Vector2(-30, 809);
            HintImage.GetComponent<RectTransform>().DOAnchorPosY(266, shadeDuration);

            temp = TopImage.GetComponent<Image>();

            temp.color = new Color(temp.color.r, temp.color.g, temp.color.b, 0f);

            temp = CircularImage.GetComponent<Image>();

            temp.color = new Color(temp.color.r, temp.color.g, temp.color.b, 0f);

            HintImage.SetActive(true);
            gameObject.SetActive(true);
            BigImage.SetActive(false);
            CircularImage.SetActive(true);
            TopImage.SetActive(true);
            TopImage.GetComponent<Image>().DOFade(0.5f, shadeDuration);
            CircularImage.GetComponent<Image>().DOFade(0.5f, shadeDuration);
            List<Vector3> selectWords = new List<Vector3>();
            int i = 0;
            // Same rescan matching as ShowExtraWord, but it stops after three letters, whatever
            // the answer's length.
            while (true)
            {
                foreach (var j in CreateGameLevel.Instance.words)
                {
                    if (StarAnswer[i].ToString().ToUpper() == j.GetComponent<Picture>().ImageName.ToUpper())
                    {
                        ++i;
                        selectWords.Add(j.transform.position);
                        if (i == 3)
                        {
                            break;
                        }
                    }
                }
                if (i == 3)
                {
                    break;
                }
            }

            DrawDotLine.Instance.GetComponent<LineRenderer>().DOColor(new Color2(new Color(1, 1, 1, 0), new Color(1, 1, 1, 0)), new Color2(new Color(1, 1, 1, 1), new Color(1, 1, 1, 1)),
                shadeDuration);

            DrawDotLine.Instance.ClearLine();
            DrawDotLine.Instance.InitM_Points(selectWords);
            DrawDotLine.Instance.DrawLine();

            if (null == fingerAni)
            {
                fingerAni = Instantiate(ResourceManager.LoadObject("Prefab", "FingerAnimation") as GameObject);
                fingerAni.transform.SetParent(transform);
                fingerAni.transform.localScale = Vector3.one;
                DrawDotLine.Instance.FingerAni = fingerAni;
            }
            DrawDotLine.Instance.FingerMove();

            shadeSquare.Clear();
            // The star cell copies get the "Star" theme with alpha and background alpha at 0. They
            // are not faded here; RandomDisplay reveals them.
            foreach (var j in CreateGameLevel.Instance.dataInfo.WordStar)
            {
                GameObject squareCopy = Instantiate(CreateGameLevel.Instance.map[j]);
                squareCopy.transform.SetParent(ShadeUIManager.Instance.transform);
                squareCopy.transform.localScale = Vector3.one;
                temp = squareCopy.GetComponent<Image>();
                squareCopy.GetComponent<Square>().isHint = false;
                squareCopy.GetComponent<Square>().alpha = 0f;
                squareCopy.GetComponent<Square>().bgAlpha = 0f;
                squareCopy.GetComponent<Square>().SquareBg = "WordBg";
                squareCopy.GetComponent<Square>().word = "Star";
                squareCopy.GetComponent<Square>().SquareBgColor = "Star";
                squareCopy.GetComponent<Square>().ExcuteThemes();
                squareCopy.GetComponent<Image>().color = new Color(temp.color.r, temp.color.g, temp.color.b, 0f);
                squareCopy.GetComponent<RectTransform>().sizeDelta = new Vector2(CreateGameLevel.Instance.squareWidth, CreateGameLevel.Instance.squareWidth);
                squareCopy.transform.position = CreateGameLevel.Instance.map[j].transform.position;
                shadeSquare.Add(squareCopy);
            }

            // Passes shadeSquare itself. RandomDisplay empties that list as it reveals squares and
            // then puts a full copy back.
            StartCoroutine(RandomDisplay(shadeSquare));
        }
    }

    /// <summary>
    /// Returns the TopImage fade tween, or null when the level is not a star level. It needs
    /// TopImage, CircularImage, HintImage and fingerAni from ShowStar.
    /// </summary>
    public Tween HideStar()
    {
        Tween t = null;

        if (CreateGameLevel.Instance.IsStar())
        {
            DestoryComponent();
            t = TopImage.GetComponent<Image>().DOFade(0f, shadeDuration);
            CircularImage.GetComponent<Image>().DOFade(0f, shadeDuration);
            HintImage.GetComponent<RectTransform>().DOAnchorPosY(809, shadeDuration);
            fingerAni.transform.DOKill();
            fingerAni.GetComponent<SkeletonAnimation>().AnimationState.SetAnimation(0, "tc", false);
            DrawDotLine.Instance.GetComponent<LineRenderer>().DOColor(new Color2(new Color(1, 1, 1, 1), new Color(1, 1, 1, 1)),
                new Color2(new Color(1, 1, 1, 0), new Color(1, 1, 1, 0)), shadeDuration).OnComplete(() =>
                {
                    DrawDotLine.Instance.ClearLine();
                });
            // Each star square is hidden after its own random delay of 0.1 to 0.3 seconds.
            foreach (var i in shadeSquare)
            {
                float timer = 0f;
                float r = UnityEngine.Random.Range(0.1f, 0.3f);
                // Tweening a local float from 0 to 1 over r seconds works only as a timer whose
                // OnComplete hides the square.
                DOTween.To(() => timer, x => timer = x, 1, r).OnComplete(() =>
                {
                    onDisableAniMap(i);
                });
            }
            // The guide is stored as done and input re-enabled straight away, while the squares
            // are still fading.
            NoviceGuidance.Instance.isStar = true;
            PlayerPrefs.SetInt("isStar", 1);
            CreateGameLevel.Instance.SetButtonEnable(true);
        }

        return t;
    }

    /// <summary>
    /// Reveals the squares one at a time in random order, pausing mapWaitTimer seconds after each.
    /// </summary>
    IEnumerator RandomDisplay(List<GameObject> Collection)
    {
        // The given list is emptied as squares are revealed, so a copy is kept to put back when
        // the loop ends.
        List<GameObject> temp = new List<GameObject>(Collection);

        // i is never incremented. The loop runs until RemoveAt has emptied the list.
        for (int i = 0; i < Collection.Count; )
        {
            int index = UnityEngine.Random.Range(0, Collection.Count);
            // Hint squares get the hint border animation, and their word only fades to alpha 0.2
            // instead of 1.
            if (Collection[index].GetComponent<Square>().isHint)//提示边框动画
            {
                CreateGameLevel.Instance.HintWordAnimation(Collection[index].GetComponent<Square>().gameObject);
            }
            float alpha = Collection[index].GetComponent<Square>().isHint ? 0.2f : 1f;
            float bgAlpha = 1f;
            Collection[index].GetComponent<Square>().GetComponent<Image>().DOFade(bgAlpha, squareDuration);
            if (Collection[index].GetComponent<Square>().SquareBgColor != "Star")
            {
                Collection[index].GetComponent<Square>().transform.Find("Word").GetComponent<Image>().DOFade(alpha, squareDuration);
            }
            // Squares whose word is "WordEmpty" or whose background is "StarMap" do not jump. Star
            // squares (word "Star") do.
            if (Collection[index].GetComponent<Square>().word != "WordEmpty" && Collection[index].GetComponent<Square>().SquareBgColor != "StarMap")
            {
                mapJump(Collection[index]);
            }
            Collection[index].GetComponent<Square>().alpha = 1;
            Collection[index].GetComponent<Square>().bgAlpha = 1;
            yield return new WaitForSeconds(mapWaitTimer);

            // After the pause, the word scales back to 1 over time × 0.6 = 0.18 seconds.
            Collection[index].transform.Find("Word").DOScale(1f, time * 0.6f).SetEase(Ease.InSine);

            Collection.RemoveAt(index);
        }
        // Puts the full list back into shadeSquare so HideStar can hide every square.
        shadeSquare = temp;
    }

    /// <summary>
    /// Plays the reveal jump for one square's word and applies its alpha first: 0.2 for hint
    /// squares and 1 otherwise.
    /// </summary>
    public void mapJump(GameObject go)
    {
        Square square = go.GetComponent<Square>();
        Transform WordTransform = go.GetComponent<Square>().transform.Find("Word");

        square.alpha = go.GetComponent<Square>().isHint ? 0.2f : 1f;
        square.ExcuteWordAlpha();

        Vector3 temp = WordTransform.GetComponent<RectTransform>().anchoredPosition;

        // Raises the word by 80 × m_Scale × 0.5 = 40 units over time × 2 = 0.6 seconds, with
        // PingPongCurve shaping the motion.
        WordTransform.GetComponent<RectTransform>().DOAnchorPosY(temp.y + 80 * m_Scale * 0.5f, time * 2).SetEase(PingPongCurve);

        // Grows the word to 1.3 over 0.15 seconds. RandomDisplay starts scaling it back to 1 after
        // its pause.
        WordTransform.transform.DOScale(1.3f, time * 0.5f).SetEase(Ease.OutSine);
    }

    /// <summary>
    /// Hides one square: the background fades to 0 over squareDuration with AreaHideCurve.
    /// </summary>
    public void onDisableAniMap(GameObject go)
    {
        go.GetComponent<Square>().GetComponent<Image>().DOFade(0, squareDuration).SetEase(AreaHideCurve);
        if (go.GetComponent<Square>().SquareBgColor == "StarMap")
        {
            go.transform.Find("Word").GetComponent<Image>().DOFade(0, squareDuration).SetEase(AreaHideCurve);
        }
        // Squares other than "WordEmpty" or "StarMap" pop their word to 1.3 in 0.15 seconds and
        // then shrink it to 0 in another 0.15 seconds. "StarMap" squares fade their word instead.
        if (go.GetComponent<Square>().word != "WordEmpty" && go.GetComponent<Square>().SquareBgColor != "StarMap")
        {
            GameObject temp = go.transform.Find("Word").gameObject;
            temp.transform.DOScale(1.3f, squareDuration / 2).OnComplete(() =>
            {
                temp.transform.DOScale(0f, squareDuration / 2);
            });
        }
    }
}
