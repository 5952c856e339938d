/*
 * Singleton for the shared UI canvas that holds the title, the settings, return, collection and
 * coin buttons, and a black background. Other code uses it to turn clicks on the canvas on or off,
 * show or hide the buttons, slide the background in and out along the configured curves, and
 * switch between the Setting and Return button layouts. It also animates reward coins flying from
 * a UI element to the coin counter. Gold is added when each coin lands, and a second coin flies
 * while gold doubling is active.
 */
using System;
using System.Collections;
using DG.Tweening;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class CommonUIManager : MonoBehaviour
{
    private static CommonUIManager _instance;

    //提到Manager里面，避免重复查找
    public GameObject backGourndBlack;

    public SettingsButton setBtt;
    public ReturnButton returnBtt;
    public CollectionButton collectionBtt;
    public CoinBoxButton coinBoxBtt;
    public TitleText titleText;

    public AnimationCurve bgShowCurve;
    public AnimationCurve bgHideCurve;

    CommonUIStatus _status;
    public CommonUIStatus Status
    {
        get { return _status; }
    }

    /// <summary>
    /// Fetched on the first EnableClick call and reused after that.
    /// </summary>
    UnityEngine.UI.GraphicRaycaster _ghRaycaster;

    public static CommonUIManager Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = FindObjectOfType<CommonUIManager>();
                if (_instance == null)
                {
                    _instance = Instantiate(ResourceManager.LoadMono<CommonUIManager>("Prefab/Canvas", "CommonCanvas"));
                    _instance.gameObject.SetActive(false);
                }
            }
            return _instance;
        }
    }

    /// <summary>
    /// 异步加载Prefab
    /// </summary>
    /// <returns></returns>
    public static IEnumerator AsyPreLoad()
    {
        if (_instance == null)
        {
            var wait = true;
            string path = "Prefab/Canvas/CommonCanvas";
            AsynResourceLoader.Instance.Load<CommonUIManager>(path, (obj) =>
            {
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

    void Awake()
    {

        // Unlike the other canvases, Initialize runs on every instance, not only on the registered
        // one.
        if (_instance == null)
        {
            _instance = this;
        }

        Initialize();
    }

    protected void Initialize()
    {
        GetComponent<Canvas>().worldCamera = Camera.main;
    }

    public void EnableClick(bool value)
    {
        if (_ghRaycaster == null)
        {
            _ghRaycaster = GetComponent<UnityEngine.UI.GraphicRaycaster>();
        }
        _ghRaycaster.enabled = value;
    }

    public void ShowBtts(bool value)
    {
        backGourndBlack.gameObject.SetActive(value);
        titleText.gameObject.SetActive(value);
        coinBoxBtt.Show(value);
        setBtt.ShowBttDirect(value);
    }

    /// <summary>
    /// 背景移动
    /// </summary>
    /// <param name="delayTimer">移动时间</param>
    /// <param name="fromZero">是否从中心开始</param>
    /// <param name="toPosY">移动位置</param>
    public void BgShowMove(float delayTimer, bool fromZero = true, float toPosY = -150.5f)
    {
        backGourndBlack.SetActive(true);
        var rectTrans = (RectTransform)backGourndBlack.transform;
        // Running tweens on the background are killed first, so a new slide does not compete with
        // an unfinished one.
        rectTrans.DOKill();
        if (fromZero)
            rectTrans.anchoredPosition = Vector2.zero;
        rectTrans.DOAnchorPosY(toPosY, delayTimer).SetEase(bgShowCurve);
    }

    /// <summary>
    /// 背景隐藏
    ///</summary>
    ///<param name="delayTimer">隐藏时间</param>
    public void BgHideMove(float delayTimer)
    {
        var rectTrans = (RectTransform)backGourndBlack.transform;
        // The background is deactivated only when the slide back to 0 completes.
        rectTrans.DOAnchorPosY(0, delayTimer).SetEase(bgHideCurve)
            .OnComplete(() =>
                {
                    backGourndBlack.SetActive(false);
                });
    }

    public void EnterStatus(CommonUIStatus status)
    {
        this._status = status;

        // Setting: the return button animates out, then settings animates in while return and
        // collection are hidden directly. Return: settings animates out, then return and
        // collection animate in. Any other status is only stored.
        if (status == CommonUIStatus.Setting)
        {
            returnBtt.ShowBttWithAni(false, () =>
            {
                setBtt.ShowBttWithAni(true, null);
                returnBtt.ShowBttDirect(false);
                collectionBtt.ShowBttDirect(false);
            });
        }
        else if (status == CommonUIStatus.Return)
        {
            setBtt.ShowBttWithAni(false, () =>
            {
                returnBtt.ShowBttWithAni(true, null);
                setBtt.ShowBttDirect(false);
                collectionBtt.ShowBttWithAni(true, null);
            });
        }
    }

    /// <summary>
    /// Only the first coin carries the callback; the second coin, spawned while doubling, only adds
    /// gold.
    /// </summary>
    public void AniCoin(GameObject location, Action function = null)
    {
        // 普通金币
        DoAniCoin(location, 0, function);
        // 如果有双倍金币，那么弹出两个金币。
        if (GameData.isGoldDouble)
            DoAniCoin(location, 1);
    }

    /// <summary>
    /// 金币获取
    /// </summary>
    private void DoAniCoin(GameObject location, int index, Action function = null)
    {
        var goldInTitle = (GameObject)Instantiate(ResourceManager.LoadObject("Prefab", "CoinImage"));
        // Parented three levels above location, so location needs at least three ancestors.
        goldInTitle.transform.SetParent(location.transform.parent.parent.parent);
        goldInTitle.transform.position = location.transform.position;

        // A pooled fire effect is attached to follow the coin.
        var fire = PoolMaster.GetInstance().SpawnItem(PoolType.PSFire, goldInTitle.transform.position, Quaternion.identity);
        PoolMaster.GetInstance().SetFollowTarget(fire, goldInTitle.transform);
        fire.localScale = Vector3.one;
        fire.GetComponent<Renderer>().sortingOrder = 4;

        var prizePosition = CommonUIManager.Instance.coinBoxBtt.coinText.gameObject;

        var pos = new Vector3(prizePosition.transform.position.x + 140, prizePosition.transform.position.y - 20, prizePosition.transform.position.z);

        var path = new Vector3[3];
        path[0] = goldInTitle.transform.position;
        path[2] = pos;
        // The middle point lies 30% of the way from start to target. It is shifted 100 left for
        // index 0 and 100 right for index 1, because index 1 adds 200.
        path[1] = path[0] * 0.7f + path[2] * 0.3f + Vector3.left * 100 + Vector3.right * 200 * index;

        // The coin follows a Catmull-Rom path for one second. On arrival, bufferflyCoin gold is
        // added and the callback runs one second later.
        goldInTitle.transform.DOPath(path, 1, PathType.CatmullRom, PathMode.Full3D, 10).OnComplete(() =>
        {
            this.delayCall(() =>
            {
                if (function != null)
                    function();
            }, 1f);

            GameData.Instance.AddGold(GameData.Instance.bufferflyCoin);
        });
        // Destroyed 1.1 s after spawning, just after the 1 s path finishes.
        Destroy(goldInTitle, 1.1f);
    }
}
