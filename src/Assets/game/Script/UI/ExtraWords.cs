/*
 * Drives the extra-words panel, a lazily created singleton canvas. Each time it is enabled it
 * animates its header, Spine button and found counter into view, and when it closes it animates
 * them out and deactivates itself. Progress comes from GameData.Instance.ExtraWord: once
 * ExtraWordCount reaches the threshold from GetExCountByReward, the panel switches to a claim
 * state. In that state AdsCallBack pays coins through CreateLargeCoins, deducts the threshold,
 * increments RewardCount and saves both to PlayerPrefs. Update handles Escape and the fold/unfold
 * of the word list that OnButtonDropDown starts, and FoundImage shows the same threshold state as
 * a coin reward or a found/total ratio.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Spine.Unity;
using DG.Tweening;
using System;

public class ExtraWords : MonoBehaviour {

    private static ExtraWords _instance;
    /// <summary>
    /// Resolves the panel lazily: it reuses the instance already assigned, else one found in the
    /// scene, else instantiates the ExtraWordsCanvas prefab. A freshly instantiated panel is
    /// deactivated at once, so its OnEnable setup runs only when a caller activates it.
    /// </summary>
    public static ExtraWords Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = FindObjectOfType(typeof(ExtraWords)) as ExtraWords;
                if (_instance == null)
                {
                    _instance = GameObject.Instantiate(ResourceManager.LoadMono<ExtraWords>("Prefab/Canvas", "ExtraWordsCanvas"));
                    _instance.gameObject.SetActive(false);
                }
            }
            return _instance;
        }
    }

    /// <summary>
    /// Coroutine that loads the same prefab asynchronously and yields one frame at a time until the
    /// loader's callback clears wait. The callback checks _instance again because the synchronous
    /// Instance getter may have created the panel while the load was pending. If an instance
    /// already exists, the coroutine ends at once without loading.
    /// </summary>
    public static IEnumerator AsyPreLoad()
    {
        if (_instance == null)
        {
            bool wait = true;
            string path = string.Format("{0}/{1}", "Prefab/Canvas", "ExtraWordsCanvas");
            AsynResourceLoader.Instance.Load<ExtraWords>(path, (ExtraWords obj) =>
            {
                if (_instance == null) 
                { 
                    _instance = GameObject.Instantiate(obj);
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

    /// <summary>
    /// Only the first instance registers itself and resolves its children, so a second copy keeps
    /// null references and is never returned by Instance.
    /// </summary>
    void Awake()
    {
        if (_instance == null)
        {
            _instance = this;
            this.Initialize();
        }
    }

    /// <summary>
    /// Resolves every child reference that was not assigned beforehand, using fixed hierarchy
    /// paths. A renamed child makes transform.Find return null and the following .gameObject
    /// throws.
    /// </summary>
    void Initialize()
    {
        Canvas canvas = GetComponent<Canvas>();
        if (canvas != null)
        {
            canvas.worldCamera = Camera.main;
        }
        
        if (CloseButton == null)
        {
            CloseButton = transform.Find("CloseButton").gameObject;
        }

        if (HelpButton == null)
        {
            HelpButton = transform.Find("HelpButton").gameObject;
        }

        if (ResultText == null)
        {
            ResultText = transform.Find("Canvas").Find("FoundImage").Find("ResultText").gameObject;
        }


        if (FoundText == null)
        {
            FoundText = transform.Find("Canvas").Find("FoundImage").Find("FoundText").gameObject;
        }
        if (CoinImage == null)
        {
            CoinImage = transform.Find("Canvas").Find("FoundImage").Find("CoinImage").gameObject;
        }

        if (CoinText == null)
        {
            CoinText = transform.Find("Canvas").Find("FoundImage").Find("CoinText").gameObject;
        }
        if (PanelImage == null)
        {
            PanelImage = transform.Find("PanelImage").gameObject;
        }

        if (ExtraWordsImage == null)
        {
            ExtraWordsImage = PanelImage.transform.Find("ExtraWordsImage").gameObject;
        }

        if (ExtraWordButton == null)
        {
            ExtraWordButton = transform.Find("ExtraWordButton").gameObject;
        }

        if (ExtraWordsText == null)
        {
            ExtraWordsText = PanelImage.transform.Find("ExtraWordsText").gameObject;
        }


        // The Spine button animation is created here instead of being found, placed 71 units below
        // ExtraWordButton's origin, and handed to ThemesUIGamePlay so it can apply the current
        // theme to it.
        if (ExtraWordAni == null)
        {
            ExtraWordAni = GameObject.Instantiate((GameObject)ResourceManager.LoadObject("Prefab", "ExtraWordAnimation"));
            ExtraWordAni.transform.SetParent(ExtraWordButton.transform);
            ExtraWordAni.transform.localScale = Vector3.one;
            ExtraWordAni.transform.localPosition = new Vector3(0, -71, 0);
            ThemesUIGamePlay.Instance.ExtraWord = ExtraWordAni;
            ThemesUIGamePlay.Instance.SwitchingAniThemes();
        }

        if (FoundImage == null)
        {
            FoundImage = transform.Find("Canvas").Find("FoundImage").gameObject;
        }
        if (BackGround == null)
        {
            BackGround = transform.Find("BackGround").gameObject;
        }
        if (CollectionBgImage == null)
        {
            CollectionBgImage = transform.Find("CollectionBgImage").gameObject;
        }
        if (ChildBgImage == null)
        {
            ChildBgImage = transform.Find("ChildBgImage").gameObject;
        }

        if (JackText == null)
        {
            JackText = transform.Find("JackText").gameObject;
        }
    }

    private GameObject PanelImage;
    private GameObject ExtraWordsImage;
    private GameObject ExtraWordButton;
    private GameObject ExtraWordsText;
    private GameObject HelpButton;
    private GameObject CloseButton;
    private GameObject ResultText;
    private GameObject FoundText;


    /// <summary>
    /// isDeploy is the target state of the word list (true means unfold), isStop halts the Update
    /// animation, and scaleY is the list panel's current vertical scale, from 0 to 1.
    /// </summary>
    private bool isDeploy;
    private bool isStop = true;
    private float scaleY;

    private GameObject ExtraWordAni;

    private GameObject CollectionBgImage;
    private GameObject ChildBgImage;
    private GameObject JackText;
    private GameObject CoinImage;
    private GameObject CoinText;
    private GameObject FoundImage;
    private GameObject BackGround;

    /// <summary>
    /// hasStarted stays false during the first OnEnable, which Unity runs before Start, so the
    /// button groups are not animated in on the panel's very first activation.
    /// </summary>
    void Start()
    {
        hasStarted = true;
    }

    private bool hasStarted;
    void OnEnable()
    {
        if (hasStarted)
        {
            Aux_BtnAni.grpIn("ExtraButton");
            Aux_BtnAni.grpIn("ExtraAds");
        }
        // Clearing isClosing re-enables the Escape handling in Update after a previous close.
        isClosing = false;

        // A 1440x2960 screen gets its own layout offsets. Every other resolution starts the header
        // higher, at y 748, so the tweens below slide it down into place.
        if (Screen.width == 1440 && Screen.height == 2960)
        {
            HelpButton.GetComponent<RectTransform>().anchoredPosition = new Vector2(-286, 628);
            CollectionBgImage.GetComponent<RectTransform>().anchoredPosition = new Vector2(-53, 626);
            JackText.GetComponent<RectTransform>().anchoredPosition = new Vector2(-50, 754);
            ChildBgImage.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, -50);
        }
        else
        {
            CollectionBgImage.GetComponent<RectTransform>().anchoredPosition = new Vector3(-69, 748, 0);
            JackText.GetComponent<RectTransform>().anchoredPosition = new Vector3(-69, 754);
        }
        // Both header elements ease to their shown y positions over duration (0.5 s) along
        // showCurve. ClosePanel sends them back to 748 and 754 along hideCurve.
        CollectionBgImage.GetComponent<RectTransform>().DOAnchorPosY(626, duration).SetEase(showCurve);
        JackText.GetComponent<RectTransform>().DOAnchorPosY(636, duration).SetEase(showCurve);

        SkeletonAnimation skeletonAnimation = ExtraWordAni.GetComponent<SkeletonAnimation>();
        // Plays the "rc" clip once, then queues "xh" on the same track as a loop.
        skeletonAnimation.AnimationState.SetAnimation(0, "rc", false);
        skeletonAnimation.AnimationState.AddAnimation(0, "xh", true, 0f);

        // The claim or close button state and the found counter are both recomputed from GameData
        // on every open.
        RefreshExtraWord();
        FoundImage.GetComponent<FoundImage>().RefreshFound();

        // Resets the found badge's rotation, half scale and position before replaying UI_FoundMove
        // from time 0, so a reopen does not continue from the pose a previous animation left.
        FoundImage.transform.rotation = Quaternion.Euler(Vector3.zero);
        FoundImage.transform.localScale = new Vector3(0.5f, 0.5f, 0.5f);
        FoundImage.transform.GetComponent<RectTransform>().anchoredPosition = new Vector2(-74, 19);
        Animation foundAnimation = FoundImage.GetComponent<Animation>();
        foundAnimation["UI_FoundMove"].time = 0.0f;
        foundAnimation["UI_FoundMove"].speed = 1f;
        foundAnimation.clip = foundAnimation["UI_FoundMove"].clip;
        foundAnimation.Play();

        MyDotweenAdd.FadeFrom(BackGround, 0, 0.5f, Ease.Linear);
        // Unlocks the close and claim buttons, which AdsCallBack or a close may have left locked.
        isLock = false;
    }



    public AnimationCurve showCurve;
    public AnimationCurve hideCurve;
    private float duration = 0.5f;

    /// <summary>
    /// When gold doubling is active, two full batches fly, the second after a random 0.25–0.4 s
    /// delay. Only the second batch runs endCall, and each batch adds totalCoin, so the player
    /// receives twice the amount.
    /// </summary>
    public void CreateLargeCoins(GameObject target, int totalCoin, Action endCall = null)
    {
        if (GameData.isGoldDouble)
        {
            DoCreateLargeCoins(target, totalCoin, null);
            Common_Expand.delayCall(this, () => 
            {
                DoCreateLargeCoins(target, totalCoin, endCall);
            }, UnityEngine.Random.Range(0.25f, 0.4f));
        }
        else
        {
            DoCreateLargeCoins(target, totalCoin, endCall);
        }
    }

    /// <summary>
    /// Splits totalCoin over five coin sprites, and each landing coin adds totalCoin / 5 through
    /// integer division. For example, 12 coins give 2 per sprite and 10 in total. endCall runs
    /// once, after the fifth coin's path completes.
    /// </summary>
    public void DoCreateLargeCoins(GameObject target, int totalCoin, Action endCall = null)
    {
        GameObject goldPrefab = (GameObject)ResourceManager.LoadObject("Prefab", "CoinImage");
        float flyTimer = 0f;
        int count = 5;
        int index = 0;
        int value = totalCoin / count;
        for (int i = 0; i < count; i++)
        {
            // Each coin flies for 0.72–0.88 s (0.8 times a random 0.9–1.1 factor).
            flyTimer = UnityEngine.Random.Range(0.9f, 1.1f) * 0.8f;
            GameObject flyGold = GameObject.Instantiate(goldPrefab);
            flyGold.transform.position = target.transform.position;
            flyGold.transform.SetParent(target.transform.parent.parent);
            flyGold.transform.localScale = Vector3.one;

            // A pooled fire effect follows the coin and is drawn at sorting order 4.
            Transform goldFire = PoolMaster.GetInstance().SpawnItem(PoolType.PSFire, flyGold.transform.position, Quaternion.identity);
            PoolMaster.GetInstance().SetFollowTarget(goldFire, flyGold.transform);
            goldFire.localScale = Vector3.one;
            goldFire.GetComponent<Renderer>().sortingOrder = 4;

            // Builds a four-point Catmull-Rom path from the coin's start to the coin box button.
            // The second point is 220–520 units away in a random direction. The third is halfway
            // from there to the target, rotated up to 15° about Z, so each coin takes its own
            // curve.
            Vector3[] path = new Vector3[4];
            path[0] = flyGold.transform.position;
            path[3] = CommonUIManager.Instance.coinBoxBtt.GetCoinBoxButtonPosition();
            Vector3 normalize = new Vector3(UnityEngine.Random.Range(-1f, 1f), UnityEngine.Random.Range(-1f, 1f));
            normalize.Normalize();
            path[1] = path[0] + normalize * UnityEngine.Random.Range(220f, 520f);
            path[2] = path[1] + ((path[3] - path[1]) * 0.5f).rotateZ(UnityEngine.Random.Range(-15f, 15f));
            var tween = flyGold.transform.DOPath(path, flyTimer, DG.Tweening.PathType.CatmullRom, DG.Tweening.PathMode.Full3D, 10).SetEase(FlyGoldCurve);
            flyGold.transform.localEulerAngles = new Vector3(0, 0, UnityEngine.Random.Range(-45f, 45));

            // Adds a random local Y rotation of up to 90°, in either direction, over the flight.
            float direction = UnityEngine.Random.Range(0, 2) == 1 ? 1.0f : -1.0f;
            Vector3 rotateTo = Vector3.zero;
            rotateTo.y = UnityEngine.Random.Range(0f, 90) * direction;

            flyGold.transform.DORotate(rotateTo, flyTimer, RotateMode.LocalAxisAdd);

            tween.OnComplete(() =>
            {
                Destroy(flyGold.gameObject);

                GameData.Instance.AddGold(value);
                index++;
                if (index == count && endCall != null)
                {
                    endCall();
                }
            });
        }
    }

    /// <summary>
    /// Ignored while isLock is set. With isAds, the reward is granted either by the video's
    /// completion callback or by a fallback timer after AdsFailRewardDelayTime. Resetting
    /// GameData.isAdsCalled here lets AdsCallBack act on only the first of the two.
    /// </summary>
    public void OnButtonClickClose(bool isAds)
    {
        if (isLock)
        {
            return;
        }
        LevelSounds.Instance.PlayAudio("btn_click");

        GameData.isAdsCalled = false;

        if (isAds)
        {
            SDKManager.GetInstance().ShowAds_Video(() => 
            {
                AdsCallBack(true);
            });
            // Runs after AdsFailRewardDelayTime with isAds false. If the video callback has not
            // fired by then, this grants the non-doubled reward.
            Common_Expand.delayCall(this, () =>    //一定时间外的回调
            {
                AdsCallBack(false);
            }, SDKInfo.Inst._AdsInfos.AdsFailRewardDelayTime);
        }
        else
        {
            AdsCallBack(false);
        }
    }

    /// <summary>
    /// Executes at most once per button press, guarded by GameData.isAdsCalled. When the threshold
    /// is reached, it pays out and keeps the panel open in its refreshed state; otherwise the
    /// button acts as close.
    /// </summary>
    private void AdsCallBack(bool isAds)
    {
        if (GameData.isAdsCalled)
        {
            return;
        }
        GameData.isAdsCalled = true;

        if (IsEwFull())
        {
            // isLock blocks further presses until every coin of the batch has landed.
            isLock = true;
            PlayUIManager.Instance.bottle.PlayStayAni();
            // An ad doubles the base reward. For example, at RewardCount 2 calcExtraCoin gives 10,
            // and the ad raises it to 20.
            int totalCoin = calcExtraCoin(GameData.Instance.ExtraWord.RewardCount);
            if (isAds)
            {
                totalCoin *= 2;
            }
            Debug.Log("是否广告：" + isAds + " -> 总金币：" + totalCoin);
            CreateLargeCoins(CoinImage, totalCoin, ()=> 
            {
                isLock = false;
            });

            Animation foundAnimation = FoundImage.GetComponent<Animation>();
            foundAnimation["UI_FoundRefresh"].time = 0.0f;
            foundAnimation["UI_FoundRefresh"].speed = 1f;
            foundAnimation.clip = foundAnimation["UI_FoundRefresh"].clip;
            foundAnimation.Play();

            // The threshold must be deducted before RewardCount is incremented, because
            // GetExCountByReward reads RewardCount. For example, with RewardCount 1 and 7 words, 5
            // are deducted, leaving 2, and RewardCount becomes 2, so the next threshold is 10.
            int extCount = GetExCountByReward(GameData.Instance.ExtraWord.RewardCount);
            GameData.Instance.ExtraWord.ExtraWordCount -= extCount;
            PlayerPrefs.SetInt("ExtraWordCount", GameData.Instance.ExtraWord.ExtraWordCount);
            GameData.Instance.ExtraWord.RewardCount++;
            Debug.Log("更新领取次数到:" + GameData.Instance.ExtraWord.RewardCount);

            PlayerPrefs.SetInt("RewardCount", GameData.Instance.ExtraWord.RewardCount);
            RefreshExtraWord();
        }
        else
        {
            PlayUIManager.Instance.bottle.isExtraWord = false;
            isLock = true;
            isClosing = true;
            ClosePanel();
        }
    }

    private bool isLock;
    /// <summary>
    /// In the claim state it shows CLAIM and brings the coin box to the front. The ads button
    /// appears only when a video is available and the double-ads state is Open or Unknown, and the
    /// close button then moves to x -181 to sit beside it. In every other case the close button is
    /// centred at x 0.
    /// </summary>
    public void RefreshExtraWord()
    {
        if (IsEwFull())
        {
            //领取金币
            CloseButton.GetComponentInChildren<Text>().text = "CLAIM";
            CommonUIManager.Instance.coinBoxBtt.ShowToFrontOrder(6);
            if (SDKManager.GetInstance().HasVideo())
            {
                if (SDKInfo.Inst._doubleAdsState == DoubleAdsState.Open || SDKInfo.Inst._doubleAdsState == DoubleAdsState.Unknown)
                {
                    AdsButton.SetActive(true);

                    RectTransform rect = (RectTransform)CloseButton.transform;
                    Vector2 tmpPos = rect.anchoredPosition;
                    tmpPos.x = -181;
                    rect.anchoredPosition = tmpPos;
                }
                else
                {
                    AdsButton.SetActive(false);
                    RectTransform rect = (RectTransform)CloseButton.transform;
                    Vector2 tmpPos = rect.anchoredPosition;
                    tmpPos.x = 0;
                    rect.anchoredPosition = tmpPos;
                }
            }
            else
            {
                AdsButton.SetActive(false);
                RectTransform rect = (RectTransform)CloseButton.transform;
                Vector2 tmpPos = rect.anchoredPosition;
                tmpPos.x = 0;
                rect.anchoredPosition = tmpPos;
            }
        }
        else
        {
            CloseButton.GetComponentInChildren<Text>().text = "CLOSE";
            // Outside the claim state, any handlers registered on the close button through onGui()
            // are cleared.
            CloseButton.gameObject.onGui().Clear();
            CommonUIManager.Instance.coinBoxBtt.CancelShowToFront();
            AdsButton.SetActive(false);

            RectTransform rect = (RectTransform)CloseButton.transform;
            Vector2 tmpPos = rect.anchoredPosition;
            tmpPos.x = 0;
            rect.anchoredPosition = tmpPos;
        }
    }

    /// <summary>
    /// Reverses OnEnable's entrance with the "tc" clip, the button groups going out and
    /// UI_FoundMoveOut. When the background fade ends, alpha is restored to 1 and the panel is
    /// deactivated, so the next OnEnable's FadeFrom starts from full opacity.
    /// </summary>
    void ClosePanel()
    {
        CommonUIManager.Instance.coinBoxBtt.CancelShowToFront();
        CollectionBgImage.GetComponent<RectTransform>().DOAnchorPosY(748, duration).SetEase(hideCurve);
        JackText.GetComponent<RectTransform>().DOAnchorPosY(754, duration).SetEase(hideCurve);

        SkeletonAnimation skeletonAnimation = ExtraWordAni.GetComponent<SkeletonAnimation>();
        skeletonAnimation.AnimationState.SetAnimation(0, "tc", false);

        Aux_BtnAni.grpOut("ExtraButton");
        Aux_BtnAni.grpOut("ExtraAds");

        Animation foundAnimation = FoundImage.GetComponent<Animation>();
        foundAnimation["UI_FoundMoveOut"].time = 0.0f;
        foundAnimation["UI_FoundMoveOut"].speed = 1f;
        foundAnimation.clip = foundAnimation["UI_FoundMoveOut"].clip;
        foundAnimation.Play();

        MyDotweenAdd.FadeTo(BackGround, 0 , 0.5f, Ease.Linear);
        MyDotweenAdd.FadeTo(BackGround, 0, 0.5f, Ease.Linear, () =>
        {
            BackGround.GetComponent<CanvasGroup>().alpha = 1f;
            gameObject.SetActive(false);
        });
    }

    /// <summary>
    /// 当前领取次数换算
    /// </summary>
    public int GetExCountByReward(int rewardCount)
    {
        // The value comes from GameData.Instance.ExtraWord.RewardCount, and the threshold rises by
        // 5 every two claims. RewardCount 0 or 1 gives 5, 2 or 3 gives 10, and 4 gives 15.
        return (GameData.Instance.ExtraWord.RewardCount / 2 + 1) * 5;
    }

    /// <summary>
    /// True once the collected ExtraWordCount reaches the current threshold, for example 5 words at
    /// RewardCount 0.
    /// </summary>
    public bool IsEwFull()
    {
        int maxExCount = GetExCountByReward(GameData.Instance.ExtraWord.RewardCount);
        return GameData.Instance.ExtraWord.ExtraWordCount >= maxExCount;
    }

    public void OnExHelpClick()
    {
        LevelSounds.Instance.PlayAudio("btn_click");
        EwUIManager.Instance.Show(true);
        EwUIManager.Instance.isEw = true;
    }

    /// <summary>
    /// Maps ExtraWordTotalCount onto tiers of 5 up to 50. Up to 20 gives 5, up to 60 gives 10, 150
    /// gives 20, and anything above 900 gives 50.
    /// </summary>
    public int GetDmt()
    {
        int dmt = 0;
        var totalCount = GameData.Instance.ExtraWord.ExtraWordTotalCount;
        if (totalCount <= 20)
        {
            dmt = 5;
        }
        else if (totalCount <= 60)
        {
            dmt = 10;
        }
        else if (totalCount <= 120)
        {
            dmt = 15;
        }
        else if (totalCount <= 200)
        {
            dmt = 20;
        }
        else if (totalCount <= 300)
        {
            dmt = 25;
        }
        else if (totalCount <= 420)
        {
            dmt = 30;
        }
        else if (totalCount <= 560)
        {
            dmt = 35;
        }
        else if (totalCount <= 720)
        {
            dmt = 40;
        }
        else if (totalCount <= 900)
        {
            dmt = 45;
        }
        else 
        {
            dmt = 50;
        }
        return dmt;
    }

    public int calcExtraCoin(int rewardCount)
    {
        // Reward coins grow by 5 every two claims, offset by one from the threshold. rewardCount 0
        // gives 5, 1 and 2 give 10, 3 gives 15, and from 17 on the value is capped at 50.
        int extraCoin = ((rewardCount + 1) / 2 + 1) * 5;
        if (extraCoin > 50)
            extraCoin = 50;
        return extraCoin;
    }

    private bool isClosing;

    public AnimationCurve FlyGoldCurve;

    [SerializeField]
    GameObject AdsButton;
    /// <summary>
    /// Escape closes the panel just like a non-claim button press, unless input is disabled, a
    /// close is already underway, or the help panel flagged by EwUIManager.isEw is open.
    /// </summary>
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape) && UIEventSystem.EnableInput && !isClosing && !EwUIManager.Instance.isEw)
        {
            PlayUIManager.Instance.bottle.isExtraWord = false;
            isLock = true;
            isClosing = true;
            ClosePanel();
        }

        // The fold/unfold animation runs only after OnButtonDropDown clears isStop. At 5 units per
        // second, a full fold or unfold takes about 0.2 s.
        if (isStop)
        {
            return;
        }
        if (isDeploy)
        {
            scaleY += Time.deltaTime * 5;
            if (scaleY > 1f)
            {
                scaleY = 1;
                isStop = true;

                // The word text is filled only once the panel is fully unfolded.
                CreateExtraWord();
            }
        }
        else
        {
            // On the first folding frame scaleY is still exactly 1, so the text is cleared before
            // the panel shrinks.
            if (scaleY == 1f)
            {
                ExtraWordsText.GetComponent<Text>().text = string.Empty;
            }
            scaleY -= Time.deltaTime * 5;

            // Once the panel is less than half unfolded, the close and ads buttons animate back
            // in. This call repeats on each frame until the fold stops.
            if (scaleY < 0.5f)
            {
                CloseButton.GetComponent<Aux_BtnAni>().ui_in();
                if (AdsButton.activeInHierarchy)
                {
                    AdsButton.GetComponent<Aux_BtnAni>().ui_in();
                }
            }

            if (scaleY < 0f)
            {
                scaleY = 0f;
                isStop = true;
            }
        }
        PanelImage.transform.localScale = new Vector3(1, scaleY, 1);
    }

    /// <summary>
    /// Each press reverses the direction of the fold animation and restarts it. Only when the list
    /// starts fully folded (scaleY 0) are the close and ads buttons animated out, since the
    /// unfolding list covers them.
    /// </summary>
    public void OnButtonDropDown()
    {
        SkeletonAnimation skeletonAnimation = ExtraWordAni.GetComponent<SkeletonAnimation>();
        skeletonAnimation.AnimationState.SetAnimation(0, "dj", false);

        isStop = false;
        isDeploy = !isDeploy;
        if (scaleY == 0)
        {
            CloseButton.GetComponent<Aux_BtnAni>().ui_out();
            if (AdsButton.activeInHierarchy)
            {
                AdsButton.GetComponent<Aux_BtnAni>().ui_out();
            }
        }
    }

    /// <summary>
    /// Joins the current level's extra words, each followed by three spaces, into the single list
    /// text.
    /// </summary>
    public void CreateExtraWord()
    {
        ExtraWordsText.GetComponent<Text>().text = string.Empty;
        foreach (string word in CreateGameLevel.Instance.dataInfo.ExtraWords)
        {
            ExtraWordsText.GetComponent<Text>().text += string.Format("{0}   ", word);
        }
    }

    public float delayTimer = 1.0f;
}

/// <summary>
/// Shows the badge either as "+coins" (claim state) or as found/threshold, for example "3/5".
/// Children are looked up lazily by name on the first call.
/// </summary>
public class FoundImage : MonoBehaviour
{
    private GameObject FoundText;
    private GameObject ResultText;
    private GameObject CoinImage;
    private GameObject CoinText;

    public void RefreshFound()
    {
        if (FoundText == null)
        {
            FoundText = transform.Find("FoundText").gameObject;
        }
        if (ResultText == null)
        {
            ResultText = transform.Find("ResultText").gameObject;
        }
        if (CoinImage == null)
        {
            CoinImage = transform.Find("CoinImage").gameObject;
        }
        if (CoinText == null)
        {
            CoinText = transform.Find("CoinText").gameObject;
        }

        if (ExtraWords.Instance.IsEwFull())
        {
            //显示领取界面
            FoundText.SetActive(false);
            ResultText.SetActive(false);
            CoinImage.SetActive(true);
            CoinText.SetActive(true);
            CoinText.GetComponent<Text>().text = "+" + ExtraWords.Instance.calcExtraCoin(GameData.Instance.ExtraWord.RewardCount);
        }
        else
        {
            FoundText.SetActive(true);
            ResultText.SetActive(true);
            CoinImage.SetActive(false);
            CoinText.SetActive(false);
            ResultText.GetComponent<Text>().text = string.Empty;
            int foundCount = GameData.Instance.ExtraWord.ExtraWordCount;
            int totalCount = ExtraWords.Instance.GetExCountByReward(GameData.Instance.ExtraWord.RewardCount);
            ResultText.GetComponent<Text>().text = string.Format("{0}/{1}", foundCount, totalCount);
        }
    }
}
