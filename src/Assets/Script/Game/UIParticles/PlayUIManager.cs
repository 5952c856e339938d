/*
 * Runs the in-level play screen. The singleton canvas is either found in the scene or
 * instantiated. Each time it is shown, it slides the crossword area down and the bottom border up,
 * then reveals the grid squares and the letter pictures one at a time in random order. Update uses
 * Escape to open and close the pause panel, gated by a cooldown timer; after a win, Escape instead
 * starts a coin reward or returns to the level map through endCall. The hint button spends a free
 * hint, shows an interstitial ad or charges gold, and refreshHintImage keeps the icon matched to
 * the choice the next click will make.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using System;
using DG.Tweening;
using Spine.Unity;

public class PlayUIManager : MonoBehaviour
{
    private static PlayUIManager _instance;
    /// <summary>
    /// Searches the scene first and instantiates the PlayCanvas prefab only when none exists. The
    /// new copy is deactivated straight away.
    /// </summary>
    public static PlayUIManager Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = FindObjectOfType<PlayUIManager>();
                if (_instance == null) {
                    _instance = Instantiate(ResourceManager.LoadMono<PlayUIManager>("Prefab/Canvas", "PlayCanvas"));
                    _instance.gameObject.SetActive(false);
                    if (_instance == null) {
                        Debug.LogError("实例化出错。。。");
                    }
                }
            }

            return _instance;
        }
    }

    /// <summary>
    /// Does nothing if an instance already exists. Otherwise it loads the prefab through the async
    /// loader and yields one frame at a time until the callback clears wait. The inner null check
    /// stops a second copy being made if Instance created one while the load was pending.
    /// </summary>
    public static IEnumerator AsyPreLoad()
    {
        if (_instance == null)
        {
            bool wait = true;
            string path = "Prefab/Canvas/PlayCanvas";
            AsynResourceLoader.Instance.Load<PlayUIManager>(path, delegate (PlayUIManager obj) {
                
                if (_instance == null)
                {
                    _instance = Instantiate(obj);
                    _instance.gameObject.SetActive(false);
                }
                wait = false;
            });

            while (wait)
            {
                yield return null;
            }
        }
    }

    private CreateGameLevel _createGameLv;
    /// <summary>
    /// Fetched from this same GameObject on first access and cached after that.
    /// </summary>
    public CreateGameLevel _CreateGameLevel
    {
        get
        {
            if (_createGameLv == null)
            {
                _createGameLv = this.GetComponent<CreateGameLevel>();
            }
            return _createGameLv;
        }
    }

    public BottleAnimation bottle;
    public GameObject CrosswordAreaImage;
    private GameObject BackGroundBlack;
    private GameObject bottomBorder;
    private float bottomBorderPostionY;
    private bool isEnable;
    /// <summary>
    /// Base tween time. The crossword area tweens for duration + 0.4 (0.7s), and both reveal
    /// coroutines start after duration so they follow the border animation.
    /// </summary>
    private float duration = 0.3f;
    private float squareDuration = 0.3f;
    public AnimationCurve bgCurve;
    public AnimationCurve AreaCurve;
    public AnimationCurve bgHideCurve;
    public AnimationCurve AreaHideCurve;
    public AnimationCurve PingPongCurve;
    public AnimationCurve ScaleCurve;

    private GameObject ShuffleImage;
    private GameObject ShuffleButtonBackGround;
    public GameObject HintButtonBackGround;
    private GameObject bottleButton;
    private GameObject robImage;
    private GameObject ShuffleCenterPostion;
    private GameObject scaler;
    public bool isFlag;
    /// <summary>
    /// Read by Update: on "Show" the next Escape opens the pause panel, and on "Close" it hides it.
    /// </summary>
    public string mode; // Close | Show
    /// <summary>
    /// Escape is acted on only while timer is above 0.5. Opening the panel sets it to 0, so about
    /// half a second must pass before it can close. Closing sets it to exactly 0.5, so it reopens
    /// as soon as one more frame has added time.
    /// </summary>
    public float timer;

    public bool isWinStart; // 通关时 一秒内禁用esc
    public bool isWinEnd; // 通关时 一秒内禁用esc
    /// <summary>
    /// Cleared when the post-win Escape fires, so that branch runs at most once per show; DoShow
    /// sets it back.
    /// </summary>
    public bool isEsc = true;
    private TitleText TitleText;

    [SerializeField]
    Sprite spr_Hint_Gold;
    [SerializeField]
    Sprite spr_Hint_Ads;
    [SerializeField]
    Image Image_Hint;
    [SerializeField]
    Text Text_free;
    [SerializeField]
    Text Text_doubleCD;
    /// <summary>
    /// Set in Start so that OnEnable runs DoShow only on later activations; the first show comes
    /// from Start itself.
    /// </summary>
    bool _hasInit;

    [SerializeField]
    Material Material_Shine;

    /// <summary>
    /// Caches child objects by their path under this canvas. bottomBorderPostionY records the
    /// border's resting height before any tween offsets it. DoShow and onDisableAni use that value
    /// as the target to return to or move away from.
    /// </summary>
    void Awake()
    {
        isFlag = false;
        mode = "Show";
        timer = 1;
        isWinStart = false; // 通关时 一秒内禁用esc

        this.GetComponent<Canvas>().worldCamera = Camera.main;
        if (bottomBorder == null)
        {
            bottomBorder = transform.FindChild("bottomBorder").gameObject;
            bottomBorderPostionY = bottomBorder.transform.GetComponent<RectTransform>().anchoredPosition.y;
        }
        if (ShuffleButtonBackGround == null)
        {
            ShuffleButtonBackGround = bottomBorder.transform.FindChild("ShuffleButtonBackGround").gameObject;
        }
        if (HintButtonBackGround == null)
        {
            HintButtonBackGround = bottomBorder.transform.FindChild("HintButtonBackGround").gameObject;
        }
        if (bottleButton == null)
        {
            bottleButton = this.transform.FindChild("bottleButton").gameObject;
        }
        if (ShuffleCenterPostion == null)
        {
            ShuffleCenterPostion = this.transform.FindChild("ShuffleCenterPostion").gameObject;
        }
    }

    void Start()
    {
        isEnable = true;
        // Shows the five-level coin reward cooldown as a number of minutes.
        Text_doubleCD.text = SDKInfo.Inst.FiveLevelCoinRewordCD + "min";
        _hasInit = true;
        DoShow();
    }

    void Update()
    {
        // While isFlag is set, timer grows each frame and stops advancing once it passes 1, so it
        // settles just above 1.
        if (isFlag)
        {
            timer += Time.deltaTime;
            if (timer > 1.0f)
            {
                isFlag = false;
            }
        }

        // Escape is ignored entirely while UIEventSystem has input disabled.
        if (Input.GetKeyDown(KeyCode.Escape) && UIEventSystem.EnableInput)
        {            
            // The pause toggle is blocked whenever any of the four CreateGameLevel checks is true,
            // and while the bottle's extra-word view, the coin shop, the themes screen or the help
            // screen is open.
            if (timer > 0.5f && isEsc && !CreateGameLevel.Instance.IsNG() && !CreateGameLevel.Instance.IsExtraWord() && !CreateGameLevel.Instance.IsStar() && !CreateGameLevel.Instance.IsButterflyGuide()) 
            {
                // After a win has started, toggling is still allowed only if isKeep is false.
                if (!isWinStart ||(!CreateGameLevel.Instance.isKeep))
                {
                    if (!bottle.isExtraWord && !CoinShop.Instance.gameObject.activeSelf && !ThemesUIManager.Instance.isThemes && !HelpUIManager.Instance.isHelp)
                    {
                        if (this.mode == "Show")
                        {
                            // Opening the panel clears isKeep and closing it sets isKeep, so
                            // during a win the pause toggle is available only while the panel is
                            // open. Because this branch leaves timer at 0 or 0.5, the win branch
                            // below cannot also fire on the same key press.
                            CreateGameLevel.Instance.isKeep = false;
                            Show();
                            this.mode = "Close";
                            this.timer = 0f;
                            isFlag = true;
                        }
                        else
                        {
                            CreateGameLevel.Instance.isKeep = true;
                            Hide();
                            this.mode = "Show";
                            this.timer = 0.5f;
                            isFlag = true;
                        }
                        
                    }
                }
                
            }

            
            // Post-win Escape: needs both win flags and isEsc, and clears isEsc so the exit starts
            // only once.
            if (timer > 0.5f && isEsc && isWinStart && isWinEnd)
            {
                isEsc = false;
                // In test mode all three flags are forced on, which selects the section-complete
                // path below.
                if (Test.Instance.IsTest)
                {
                    CreateGameLevel.Instance.isLevelMax = true;
                    CreateGameLevel.Instance.isSectionMax = true;
                    CreateGameLevel.Instance.isCurrent = true;
                }

                // Level complete but section not complete: large coins with true, then
                // ExitAnimation(true). Both complete: the same calls with false. Any other case
                // unlocks WordsManager and returns to the map, with endCall run afterwards.
                if (CreateGameLevel.Instance.isLevelMax && !CreateGameLevel.Instance.isSectionMax && CreateGameLevel.Instance.isCurrent)
                {
                    CreateGameLevel.Instance.CreateLargeCoins(true, false, () =>
                    {
                        CreateGameLevel.Instance.ExitAnimation(true);
                    });
                }
                else if (CreateGameLevel.Instance.isSectionMax && CreateGameLevel.Instance.isLevelMax && CreateGameLevel.Instance.isCurrent)
                {
                    CreateGameLevel.Instance.CreateLargeCoins(false, false, () =>
                    {
                        CreateGameLevel.Instance.ExitAnimation(false);
                    });
                }
                else
                {
                    WordsManager.Instance.isLock = false;
                    CreateGameLevel.Instance.OnReturn(endCall);
                }
            }
        }
    }

    /// <summary>
    /// Puts the play canvas pieces back to their defaults for the next entry and switches the music
    /// to "map". It then sets the common UI back to the start-scene state, deactivates this canvas,
    /// and only then activates the level UI.
    /// </summary>
    private void endCall()
    {
        this.bottleButton.SetActive(true);
        this.ShuffleCenterPostion.SetActive(true);
        CrosswordAreaImage.transform.localScale = Vector3.one;
        CrosswordAreaImage.GetComponent<RectTransform>().anchoredPosition = new Vector2(0f, CreateGameLevel.Instance.CrosswordAreaImagePositionY);
        Glb<SndMgr>.Inst.changeBgm("map");
        SetTitleText();
        CommonUIManager.Instance.setBtt.SettingMode = SettingMode.startScene;

        CommonUIManager.Instance.EnterStatus(CommonUIStatus.Return);
        CommonUIManager.Instance.BgHideMove(0.5f);
        LevelUIManager.Instance.mode = "Quit";
        this.gameObject.SetActive(false);
        LevelUIManager.Instance.gameObject.SetActive(true);
    }

    private void SetTitleText()
    {
        CommonUIManager.Instance.titleText.SetMode(TitleMode.Section);
    }

    /// <summary>
    /// Closes the pause panel and plays the out animation for the "PausedButton" group.
    /// </summary>
    public void Hide()
    {
        PausedPanel.Instance.Show(false);
        Aux_BtnAni.grpOut("PausedButton");
    }

    /// <summary>
    /// Stops any move-out still running on the panel and kills the fades on its scaler and
    /// background, after forcing their alpha to 1. This keeps a panel that was just hidden from
    /// reappearing partly transparent.
    /// </summary>
    public void Show()
    {
        UIMovement.GetInstance().UI_MyMoveOutStop(PausedPanel.Instance.Scaler);

        GameObject bg = PausedPanel.Instance.transform.FindChild("BackGround").gameObject;

        CGDoKill(PausedPanel.Instance.Scaler);
        CGDoKill(bg);

        PausedPanel.Instance.UIManager.mode = SettingMode.playScene;
        UIMovement.GetInstance().UI_MyMoveIn(PausedPanel.Instance.Scaler);
        Aux_BtnAni.grpIn("PausedButton");
        
    }

    /// <summary>
    /// Does nothing if the object has no CanvasGroup.
    /// </summary>
    public void CGDoKill(GameObject go)
    {
        CanvasGroup cg = go.GetComponent<CanvasGroup>();
        if (cg != null)
        {
            cg.alpha = 1;
            cg.DOKill();
        }
    }

    //////////提示
    public void refreshHintImage()
    {
        // Three icon states, in priority order: free-hint count, ad icon, gold icon. Ad mode needs
        // an interstitial to be ready, plus one of two conditions. The first is that the player
        // can't afford a hint and no ad has been used this show. The second is that a non-paying
        // player has clicked at least HintTimesAdsShow times since the last ad; for example, with
        // a threshold of 3, the third paid click switches the next refresh to the ad icon.
        // isAdsMod is the value OnHintButtonClick reads.
        if (GameData.FreeHintTimes > 0)
        {
            Image_Hint.gameObject.SetActive(false);
            Text_free.gameObject.SetActive(true);
            Text_free.text = "x" + GameData.FreeHintTimes.ToString();
            isAdsMod = false;
        }
        else if (SDKManager.GetInstance().HasInterstitial()
            && ((GameData.Instance.GetGoldValue() < GameInitConfig.Instance.hintCost && !isAdsUsed)
                || (!GameData.isRMBPlayer && hintTimes >= SDKInfo.Inst.HintTimesAdsShow)))
        {
            Text_free.gameObject.SetActive(false);
            Image_Hint.gameObject.SetActive(true);
            Image_Hint.sprite = spr_Hint_Ads;
            Image_Hint.SetNativeSize();
            isAdsMod = true;
        }
        else
        {
            Text_free.gameObject.SetActive(false);
            Image_Hint.gameObject.SetActive(true);
            Image_Hint.sprite = spr_Hint_Gold;
            Image_Hint.SetNativeSize();
            isAdsMod = false;
        }

        // Stopping by name before starting leaves only one wobble loop running, including the copy
        // the coroutine restarts itself as.
        StopCoroutine("Image_Hint_Move");
        StartCoroutine("Image_Hint_Move");
    }
    
    /// <summary>
    /// Waits a whole number of seconds from 8 to 15, because the integer overload excludes 16. It
    /// then shakes the icon by 8 degrees on z over 3s and starts itself again.
    /// </summary>
    IEnumerator Image_Hint_Move()
    {
        yield return new WaitForSeconds(UnityEngine.Random.Range(8, 16));
        Image_Hint.transform.DOPunchRotation(new Vector3(0, 0, 8), 3f, 2);
        StartCoroutine("Image_Hint_Move");
    }

    /// <summary>
    /// Does nothing while the hint button is hidden. Each child Image gets its own copy of the
    /// shine material, so the tweens do not touch a shared material. _ProcessValue sweeps from 2 to
    /// -0.5 over 3s. Half a second in, _OverLight pulses from 0 to 1 and back, one second each way.
    /// </summary>
    public void Hint_Shine()
    {
        if (!HintButtonBackGround.activeInHierarchy)
        {
            return;
        }


        Image[] images = HintButtonBackGround.GetComponentsInChildren<Image>();
        for (int i = 0, max = images.Length; i < max; i++)
        {
            Material material = Instantiate(Material_Shine);
            images[i].material = material;
            material.SetFloat("_ProcessValue", 2);
            material.SetFloat("_OverLight", 0);
            material.DOFloat(-0.5f, "_ProcessValue", 3f)
                .OnComplete(() => {
                    // Forces _OverLight to 0 once the sweep ends, at 3s; the pulse has already
                    // finished at 2.5s.
                    material.SetFloat("_OverLight", 0);
                });

            Common_Expand.delayCall(this, () =>
            {
                material.DOFloat(1f, "_OverLight", 1)
                    .OnComplete(() =>
                    {
                        material.DOFloat(0f, "_OverLight", 1);
                    });
            }, 0.5f);
        }
    }

    /// <summary>
    /// Setting the material to null gives each image back its default UI material, removing the
    /// copies that Hint_Shine assigned.
    /// </summary>
    void ResetHintShine()
    {
        Image[] images = HintButtonBackGround.GetComponentsInChildren<Image>();
        for (int i = 0, max = images.Length; i < max; i++)
        {
            images[i].material = null;
        }
    }

    /// <summary>
    /// Skipped before Start has run, because Start triggers the first DoShow itself.
    /// </summary>
    public void OnEnable()
    {
        if (!_hasInit)
            return;

        DoShow();
    }

    /// <summary>
    /// Resets the per-show flags, then runs the entrance. The crossword area is placed at 337 and
    /// tweens to -458 over 0.7s; when it arrives, the ShadeUIManager overlays are shown. The border
    /// starts 140 below its resting height and rises back over 0.3s, and then the bottle button
    /// appears.
    /// </summary>
    void DoShow()
    {
        // Cleared here so the "can't afford" ad option becomes available again on each new show.
        isAdsUsed = false;
        refreshHintImage();
        // Restarts the hint-shine wait coroutine on WordsManager by name, so only one copy runs.
        WordsManager.Instance.StopCoroutine("WaitHintShine");
        WordsManager.Instance.StartCoroutine("WaitHintShine");
        isEsc = true;
        mode = "Show";
        isWinStart = false; // 通关时 一秒内禁用esc                
        isWinEnd = false;
        CreateGameLevel.Instance.isButterflyShift = true;

        CommonUIManager.Instance.returnBtt.ReturnMode = ReturnMode.LevelMode;
        
        CrosswordAreaImage.transform.GetComponent<RectTransform>().anchoredPosition = new Vector2(0f, 337);
        bottomBorder.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, bottomBorderPostionY - bottomBorderOffset);
        CrosswordAreaImage.GetComponent<RectTransform>().DOAnchorPosY(-458, duration + 0.4f, false).SetEase(AreaCurve).OnComplete(() =>
            {
                ShadeUIManager.Instance.ShowNg();
                ShadeUIManager.Instance.ShowExtraWord();
                ShadeUIManager.Instance.ShowButterfly();
                ShadeUIManager.Instance.ShowStar();
            }
        );

        CommonUIManager.Instance.BgShowMove(duration,true, -150.5f);

        ShuffleButtonBackGround.SetActive(true);
        ResetHintShine();
        HintButtonBackGround.SetActive(true);
        ShuffleButtonBackGround.transform.localScale = Vector3.one;
        HintButtonBackGround.transform.localScale = Vector3.one;

        Debug.Log("<<<<<<< 清空选择缓存数据,这里用于规避玩家中途退出回到有相同单词的其他关卡时数据冲突");
        CreateGameLevel.Instance.SelectedHorizontalWord.Clear();
        CreateGameLevel.Instance.SelectedVerticaWord.Clear();


        bottomBorder.GetComponent<RectTransform>().DOAnchorPosY(bottomBorderPostionY, duration).SetEase(bgCurve).OnComplete(() =>
        {
            bottleButton.SetActive(true);
            bottle.Show();
        });

        // Both reveals are started with a delay of duration, so they begin as the border finishes
        // rising.
        RandomDisplay();
        SelWordRandomDisplay();
    }

    /// <summary>
    /// Reads the square list from CreateGameLevel and starts the coroutine on this component after
    /// the delay.
    /// </summary>
    public void RandomDisplay()
    {
        List<GameObject> aniMap = this.GetComponent<CreateGameLevel>().aniMap;

        Function.delayCall(() => { StartCoroutine(RandomDisplay(aniMap)); }, duration);

    }

    /// <summary>
    /// Wait between revealing two items. At 0.01s it still costs at least one frame per item.
    /// </summary>
    private float mapWaitTimer = 0.01f;

    public void SelWordRandomDisplay()
    {
        List<GameObject> aniWords = this.GetComponent<CreateGameLevel>().aniWords;

        Function.delayCall(() => { StartCoroutine(RandomWordsDisplay(aniWords)); }, duration);

    }

    /// <summary>
    /// Reverses the entrance. The border drops 140 again over 0.3s and the crossword area returns
    /// to 337 over 0.7s, both using the hide curves. The play buttons animate out, the squares
    /// fade, and SpinButton is hidden.
    /// </summary>
    public void onDisableAni()
    {
        this.bottomBorder.GetComponent<RectTransform>().DOAnchorPosY(bottomBorderPostionY - bottomBorderOffset, duration).SetEase(bgHideCurve);
        this.CrosswordAreaImage.GetComponent<RectTransform>().DOAnchorPosY(337, duration + 0.4f, false).SetEase(AreaHideCurve);
        Aux_BtnAni.grpOut("PlayButton");
        onDisableAniMap();
        this.transform.FindChild("SpinButton").gameObject.SetActive(false);

    }

    /// <summary>
    /// Each square fades after its own random delay of 0.1–0.3s. The delay is timed by a DOTween on
    /// a local float that nothing else reads. The letter pictures under ShuffleCenterPostion fade
    /// over duration. If the level has a butterfly, it plays "tc" once on track 0.
    /// </summary>
    public void onDisableAniMap()
    {
        List<GameObject> Collection = this.GetComponent<CreateGameLevel>().aniMap;
        foreach (var item in Collection)
        {
            float timer = 0f;
            float cdTime = UnityEngine.Random.Range(0.1f, 0.3f);
            DOTween.To(() => timer, x => timer = x, 1, cdTime).OnComplete(() =>
            {
                onDisableAniMap(item);
            });
        }

        foreach (Picture item in this.transform.FindChild("ShuffleCenterPostion").GetComponentsInChildren<Picture>())
        {
            item.transform.GetComponent<Image>().DOFade(0, duration);
        }

        //蝴蝶
        GameLevel dataInfo = GetComponent<CreateGameLevel>().dataInfo;
        GameObject butterfly = GetComponent<CreateGameLevel>().butterflyAni;
        if (dataInfo.IsButterfly && butterfly != null)
        {
            SkeletonAnimation skeletonAnimation = butterfly.GetComponent<SkeletonAnimation>();
            skeletonAnimation.AnimationState.SetAnimation(0, "tc", false);
        }
    }

    /// <summary>
    /// Fades the square's background. For "StarMap" squares the returned tween is the Word image
    /// fade instead. Other non-empty squares pop their Word to 1.3, then shrink it to 0, each step
    /// taking half of squareDuration. The shrink tween is created later in OnComplete, so the
    /// caller receives the background fade for those squares.
    /// </summary>
    public Tween onDisableAniMap(GameObject go)
    {
        Tween tween = null;
        tween = go.GetComponent<Square>().GetComponent<Image>().DOFade(0, this.squareDuration).SetEase(AreaHideCurve);
        if (go.GetComponent<Square>().SquareBgColor == "StarMap")
        {
            tween = go.transform.FindChild("Word").GetComponent<Image>().DOFade(0, this.squareDuration).SetEase(AreaHideCurve);
        }

        if (go.GetComponent<Square>().word != "WordEmpty" && go.GetComponent<Square>().SquareBgColor != "StarMap")
        {
            GameObject temp = go.transform.FindChild("Word").gameObject;
            temp.transform.DOScale(1.3f, squareDuration / 2).OnComplete(() =>
            {
                tween = temp.transform.DOScale(0, squareDuration / 2);
            });

        }
        return tween;
    }

    private float wordOffsetY = 6f;
    float m_Scale = 1;
    /// <summary>
    /// Base timing for the jumps: the word rises 80 * m_Scale * 0.5 = 40 units over time * 2 =
    /// 0.6s.
    /// </summary>
    float time = 0.3f;
    /// <summary>
    /// Walks the dictionary in key-enumeration order. For each square it sets word alpha 0.5 for
    /// hint squares or 1 for others, jumps the word and pops it to 1.3. After time * 0.5 it eases
    /// the scale back to 1 before moving to the next.
    /// </summary>
    private IEnumerator starMapJump(Dictionary<int, GameObject> Collection)
    {
        foreach (int key in Collection.Keys)
        {
            Square square = Collection[key].GetComponent<Square>();
            Transform word = Collection[key].GetComponent<Square>().transform.FindChild("Word");

            square.alpha = Collection[key].GetComponent<Square>().isHint ? 0.5f : 1.0f;
            square.ExcuteWordAlpha();

            Vector3 m_pos = word.GetComponent<RectTransform>().anchoredPosition;
            word.GetComponent<RectTransform>().DOAnchorPosY(m_pos.y + 80 * m_Scale * 0.5f, time * 2).SetEase(PingPongCurve);
            word.transform.DOScale(1.3f, time * 0.5f).SetEase(Ease.OutExpo);
            yield return new WaitForSeconds(time * 0.5f);

            word.transform.DOScale(1f, time * 0.6f).SetEase(Ease.OutQuad);
        }
    }

    /// <summary>
    /// Hint squares get word alpha 0.2, others 1. The word rises on PingPongCurve and pops to 1.3
    /// in 0.15s; RandomDisplay scales it back to 1 after its wait.
    /// </summary>
    public void mapJump(GameObject go)
    {
        Square square = go.GetComponent<Square>();
        Transform word = go.GetComponent<Square>().transform.FindChild("Word");

        square.alpha = go.GetComponent<Square>().isHint ? 0.2f : 1.0f;
        square.ExcuteWordAlpha();

        Vector3 m_pos = word.GetComponent<RectTransform>().anchoredPosition;
        word.GetComponent<RectTransform>().DOAnchorPosY(m_pos.y + 80 * m_Scale * 0.5f, time * 2).SetEase(PingPongCurve);
        word.transform.DOScale(1.3f, time * 0.5f).SetEase(Ease.OutExpo);
    }

    /// <summary>
    /// Distance in anchored units that the border sits below its resting height while hidden.
    /// </summary>
    private float bottomBorderOffset = 140;
    /// <summary>
    /// Reveals every square exactly once in random order. A random index is taken from a working
    /// copy and the item is removed after its wait; since i stays 0, the loop ends when the copy is
    /// empty. For example, 3 squares give 3 passes with indices drawn from 3, then 2, then 1 items.
    /// temp keeps the original order and is written back to aniMap at the end.
    /// </summary>
    private IEnumerator RandomDisplay(List<GameObject> Collection)
    {
        List<GameObject> temp = new List<GameObject>(Collection);
        Collection = new List<GameObject>(Collection);
        int i = 0;
        while (i < Collection.Count)
        {
            int index = UnityEngine.Random.Range(0, Collection.Count);

            if (Collection[index].GetComponent<Square>().isHint)
            {
                // Hint squares also get CreateGameLevel's hint animation when revealed.
                CreateGameLevel.Instance.HintWordAnimation(Collection[index].GetComponent<Square>().gameObject);
            }

            float alpha = 0f;
            float bgAlpha = 0f;
            if (GameData.Instance.Themes.ThemesState == ThemesState.Easter)
            {
                alpha = Collection[index].GetComponent<Square>().isHint ? 0.2f : 1.0f;
                bgAlpha = 1;

            }
            else
            {
                alpha = Collection[index].GetComponent<Square>().isHint ? 0.2f : 1.0f;
                bgAlpha = 1;
            }

            Collection[index].GetComponent<Square>().GetComponent<Image>().DOFade(bgAlpha, squareDuration);

            // Squares marked "Star" keep their Word image alpha unchanged here.
            if (Collection[index].GetComponent<Square>().SquareBgColor != "Star")
            {
                Collection[index].GetComponent<Square>().transform.FindChild("Word").GetComponent<Image>().DOFade(alpha, squareDuration);
            }

            // Empty squares and "StarMap" squares skip the jump.
            if (Collection[index].GetComponent<Square>().word != "WordEmpty" && Collection[index].GetComponent<Square>().SquareBgColor != "StarMap")
            {
                mapJump(Collection[index]);
            }

            if (GameData.Instance.Themes.ThemesState == ThemesState.Easter)
            {
                Collection[index].GetComponent<Square>().alpha = 1;
                if (Collection[index].GetComponent<Square>().SquareBgColor == "Word")
                {
                    Collection[index].GetComponent<Square>().bgAlpha = 1;
                }
                else
                {
                    Collection[index].GetComponent<Square>().bgAlpha = 1;
                }
            }
            else
            {
                Collection[index].GetComponent<Square>().alpha = 1;
                Collection[index].GetComponent<Square>().bgAlpha = 1;
            }

            yield return new WaitForSeconds(mapWaitTimer);

            Collection[index].transform.FindChild("Word").transform.DOScale(1, time * 0.6f).SetEase(Ease.OutQuad);
            Collection.RemoveAt(index);
        }

        this.GetComponent<CreateGameLevel>().aniMap = temp;
    }

    /// <summary>
    /// Final scale shrinks by 0.05 for each picture beyond three: 3 pictures end at 1.0 and 7 end
    /// at 0.8. Order and write-back work the same way as in RandomDisplay, storing the list back
    /// into aniWords.
    /// </summary>
    private IEnumerator RandomWordsDisplay(List<GameObject> Collection)
    {
        float size = 1.0f - (Collection.Count - 3) * 0.05f;
        List<GameObject> temp = new List<GameObject>(Collection);
        Collection = new List<GameObject>(Collection);
        int i = 0;
        while (i < Collection.Count)
        {
            int index = UnityEngine.Random.Range(0, Collection.Count);

            float bgAlpha = 1;

            Collection[index].GetComponent<Image>().DOFade(bgAlpha, squareDuration);

            wordJump(Collection[index]);

            Collection[index].GetComponent<Picture>().alpha = 1;

            yield return new WaitForSeconds(mapWaitTimer);

            Collection[index].transform.DOScale(size, time * 0.6f).SetEase(Ease.OutQuad);
            Collection.RemoveAt(index);
        }

        this.GetComponent<CreateGameLevel>().aniWords = temp;
    }

    /// <summary>
    /// The pop is relative to the current scale, so a picture at 0.8 pops to 1.04 before
    /// RandomWordsDisplay sets its final size.
    /// </summary>
    private void wordJump(GameObject go)
    {
        float scale = go.transform.localScale.x;
        Picture picture = go.GetComponent<Picture>();

        Vector3 m_pos = go.GetComponent<RectTransform>().anchoredPosition;
        picture.GetComponent<RectTransform>().DOAnchorPosY(m_pos.y + 80 * m_Scale * 0.5f, time * 2).SetEase(PingPongCurve);
        picture.transform.DOScale(1.3f * scale, time * 0.5f).SetEase(Ease.OutExpo);
    }

    /// <summary>
    /// Dims the shuffle icon to grey while pressed; the icon is found by path on first use.
    /// </summary>
    public void OnButtonDown()
    {
        if (ShuffleImage == null)
        {
            ShuffleImage = transform.FindChild("bottomBorder").FindChild("ShuffleButtonBackGround").FindChild("ShuffleImage").gameObject;
        }
        ShuffleImage.GetComponent<Image>().color = new Color32(200, 200, 200, 255);
    }

    /// <summary>
    /// Restores the shuffle icon to full white on release.
    /// </summary>
    public void OnButtonUp()
    {
        if (ShuffleImage == null)
        {
            ShuffleImage = transform.FindChild("bottomBorder").FindChild("ShuffleButtonBackGround").FindChild("ShuffleImage").gameObject;
        }
        ShuffleImage.GetComponent<Image>().color = new Color32(255, 255, 255, 255);
    }

    /// <summary>
    /// Counts hint clicks since the last ad; refreshHintImage compares it with HintTimesAdsShow.
    /// </summary>
    int hintTimes = 0;
    bool isAdsMod = false;
    bool isAdsUsed = false;
    /// <summary>
    /// Free hints are used first. Next comes ad mode, which resets the click count, shows an
    /// interstitial and grants the hint without waiting for any ad result. Otherwise gold is
    /// charged: with a cost of 60 and 100 gold, 40 remains. Every path refreshes the icon so the
    /// next click sees the updated state.
    /// </summary>
    public void OnHintButtonClick()
    {
        hintTimes++;
        WordsManager.Instance.StopCoroutine("WaitHintShine");
        LevelSounds.Instance.PlayAudio("btn_click");

        if (GameData.FreeHintTimes > 0)
        {
            GameData.FreeHintTimes--;
            LevelSounds.Instance.PlayAudio("hint");
            CreateGameLevel.Instance.CreateHintWordIndex();
            refreshHintImage();
        }
        else if (isAdsMod)
        {
            hintTimes = 0;
            SDKManager.GetInstance().ShowAds_Interstitial_Immedicately(null);
            LevelSounds.Instance.PlayAudio("hint");
            CreateGameLevel.Instance.CreateHintWordIndex();
            refreshHintImage();
        }
        else
        {
            int coinNumber = GameData.Instance.GetGoldValue();
            // Short of gold: opens the coin shop instead, and no hint is given.
            if (coinNumber < GameInitConfig.Instance.hintCost)
            {
                CoinShop.Instance.Show(true);
                // Plays the coin button group's in animation a moment after the shop opens.
                Common_Expand.delayCall(this, () =>
                {
                    Aux_BtnAni.grpIn("CoinButton");
                },0.01f);

                refreshHintImage();
                return;
            }

            GameData.Instance.AddGold(-GameInitConfig.Instance.hintCost);
            LevelSounds.Instance.PlayAudio("hint");
            CreateGameLevel.Instance.CreateHintWordIndex();
            refreshHintImage();
        }

    }

    /// <summary>
    /// Returns at once if GameData.isAdsCalled is already set, then sets it, so repeated callbacks
    /// act only once. A hint is granted only when isReward is true. isAdsUsed then turns off the
    /// "can't afford" ad option until the next DoShow.
    /// </summary>
    void HintAdsCallBack(bool isReward)
    {
        if (GameData.isAdsCalled) return;
        GameData.isAdsCalled = true;

        if (isReward)
        {
            LevelSounds.Instance.PlayAudio("hint");
            CreateGameLevel.Instance.CreateHintWordIndex();
        }

        isAdsUsed = true;
        refreshHintImage();
    }

    /// <summary>
    /// Opens the announcement panel.
    /// </summary>
    public void OnTimeCountClick()
    {
        AnnouncemeUIManager.Instance.Show(true);
    }
}
