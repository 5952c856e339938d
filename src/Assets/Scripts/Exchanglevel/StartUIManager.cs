/*
 * Runs the start screen. Each OnEnable undoes what leaving the screen changed, restoring the Play
 * button's faded alpha and replaying the logo's entry animation, and then either starts the
 * daily-reward popup or marks it handled. Update toggles the quit dialog on Escape, guarded by a
 * timer that blocks toggles in quick succession and by flags for the other panels that can be
 * open. HideLogo plays the logo's exit animation and sets the flag that the next OnEnable reads.
 */
using Spine.Unity;
using UnityEngine;
using UnityEngine.UI;

//开始界面
public class StartUIManager : MonoBehaviour
{
    private static StartUIManager _instance;

    public bool isLock;     // 已点击Play，正在离开开始界面
    public bool isSetting;  // 设置界面打开中
    public bool isDaily;    // 今日奖励已处理
    /// <summary>
    /// While set, Update counts timer upward; it clears itself once timer passes 1.
    /// </summary>
    public bool isFlag;
    public string mode;     // Close | Show
    /// <summary>
    /// Seconds since the last quit toggle, counted only while isFlag is set; it starts at 1, so the
    /// first Escape is accepted at once.
    /// </summary>
    public float timer;

    private bool isHideLogo;

    public static StartUIManager Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = FindObjectOfType<StartUIManager>();
                if (_instance == null)
                {
                    _instance = Instantiate(ResourceManager.LoadMono<StartUIManager>("Prefab/Canvas", ConstConfig.StartCanvas));
                    _instance.gameObject.SetActive(false);
                }
            }
            return _instance;
        }
    }

    void Awake()
    {
        if (_instance == null)
        {
            _instance = this;
        }
        isFlag = false;
        mode = "Show";
        timer = 1;
        GetComponent<Canvas>().worldCamera = Camera.main;
    }

    void OnEnable()
    {
        // Each graphic's alpha is forced to 1 while its RGB is kept, and the flag is cleared so
        // later enables skip this step.
        if (isLock)
        {
            //还原Play按钮的淡出
            Transform playButtonUI = transform.Find("PlayButton");
            SetAlpha(playButtonUI.Find("PlayButton").GetComponent<Image>());
            SetAlpha(playButtonUI.Find("flowerImage").GetComponent<Image>());
            SetAlpha(playButtonUI.Find("PlayButton").Find("Text").GetComponent<Text>());
            isLock = false;
        }
        if (isHideLogo)
        {
            // Plays LogoAnimationRc once on track 0, then queues LogoAnimationXh to loop after it.
            SkeletonAnimation logo = transform.Find(ConstConfig.Logo).GetComponentInChildren<SkeletonAnimation>();
            logo.AnimationState.SetAnimation(0, ConstConfig.LogoAnimationRc, false);
            logo.AnimationState.AddAnimation(0, ConstConfig.LogoAnimationXh, true, 0);
            isHideLogo = false;
        }

        //每日奖励
        if (MonoSingleton<GameData>.Instance.isShowDaily())
        {
            // While isDaily is false, Update ignores Escape.
            isDaily = false;
            StartCoroutine(ShowDaily());
        }
        else
        {
            isDaily = true;
        }
    }

    //先异步预加载商店（商店启动广告SDK）和每日奖励面板，再弹出每日奖励
    System.Collections.IEnumerator ShowDaily()
    {
        // Each yield waits for its load to finish, so Show runs only after both preloads are done.
        yield return CoinShop.AsyPreLoad();
        yield return DailyReward.AsyPreLoad();
        DailyReward.Instance.Show(true);
    }

    void Update()
    {
        if (isFlag)
        {
            // After opening, timer goes from 0 to past 0.5, when Escape works again, and then past
            // 1, when counting stops.
            timer += Time.deltaTime;
            if (timer > 1.0f)
            {
                isFlag = false;
            }
        }

        if (Input.GetKeyDown(KeyCode.Escape) && UIEventSystem.EnableInput)
        {
            // Escape is ignored while leaving the screen, before the daily reward is handled, or
            // while settings, the coin shop or the collection is open.
            if (timer > 0.5f && !isLock && isDaily && !isSetting && !CoinShop.Instance.gameObject.activeSelf && !CollectionUIManager.Instance.isCollection)
            {
                if (this.mode == "Show")
                {
                    QuitUIManager.Instance.Show(true);
                    Aux_BtnAni.grpIn("QuitButton");
                    this.mode = "Close";
                    this.timer = 0f;
                    isFlag = true;
                }
                else
                {
                    QuitUIManager.Instance.Show(false);
                    Aux_BtnAni.grpOut("QuitButton");
                    this.mode = "Show";
                    // Using 0.5 rather than 0 lets the dialog reopen on the next frame that adds
                    // time, while a close right after an open must wait 0.5 s.
                    this.timer = 0.5f;
                    isFlag = true;
                }
            }
        }
    }

    //离开开始界面时Logo退场
    public void HideLogo()
    {
        SkeletonAnimation logo = transform.Find(ConstConfig.Logo).GetComponentInChildren<SkeletonAnimation>();
        logo.AnimationState.SetAnimation(0, ConstConfig.LogoAnimationTc, false);
        isHideLogo = true;
    }

    private void SetAlpha(Graphic graphic)
    {
        // Color is a struct, so the changed copy must be assigned back for the graphic to update.
        Color color = graphic.color;
        color.a = 1f;
        graphic.color = color;
    }
}
