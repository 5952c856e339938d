/*
 * Singleton controller for the coin shop canvas. It is found in the scene, instantiated from a
 * prefab, or preloaded asynchronously, and it stays inactive until shown. Each enable resets the
 * scroll position, registers Restore as the SDK restore callback, and updates which double-coin
 * packs show. It then hides every coin button and every visible double button and reveals them one
 * by one in random order. Purchase buttons call Refresh afterwards. Escape or the close button
 * slides the panel out and plays the exit animation for the CoinButton group.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class CoinShop : MonoBehaviour
{
    /// <summary>
    /// Shared by Instance, AsyPreLoad and Awake, so whichever path runs first decides which copy is
    /// used.
    /// </summary>
    private static CoinShop _instance;
    private bool isUnlockButton = false;
    /// <summary>
    /// Blocks Escape from closing the panel again; it is set on close and cleared on each enable.
    /// </summary>
    private bool isClosing = false;
    public GameObject Scaler;

    public RectTransform scrollContent;

    [SerializeField]
    private GameObject ActivePart;
    [SerializeField]
    private GameObject LockPart;

    public List<ShopBuyCoinBtt> buyGoldBtts = new List<ShopBuyCoinBtt>();
    public List<ShopBuyDoubleBtt> buyDoubleBtts = new List<ShopBuyDoubleBtt>();
    public RectTransform buyGoldBttsRoot;
    [SerializeField]
    private GameObject HideItem;

    /// <summary>
    /// Working list that RandomShowButton empties as it reveals buttons, so it is cleared and
    /// refilled on each enable.
    /// </summary>
    List<GameObject> coinButtons = new List<GameObject>();

    public static CoinShop Instance
    {
        get
        {
            // The scene is searched first; the prefab is instantiated only if no copy exists, and
            // that new copy starts inactive.
            if (_instance == null)
            {
                _instance = FindObjectOfType<CoinShop>();
                if (_instance == null)
                {
                    _instance = Instantiate(ResourceManager.LoadMono<CoinShop>("Prefab/Canvas", "CoinShopCanvas"));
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
            // The load callback clears wait while the coroutine yields one frame at a time. The
            // callback checks _instance again because Instance may have created a copy while the
            // load was pending.
            var wait = true;
            string path = "Prefab/Canvas/CoinShopCanvas";
            AsynResourceLoader.Instance.Load<CoinShop>(path, (obj) =>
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

        // Only the first instance registers itself and sets the canvas camera; a later copy leaves
        // _instance unchanged.
        if (_instance == null)
        {
            _instance = this;
            Initialize();
        }
    }

    void Initialize()
    {
        GetComponent<Canvas>().worldCamera = Camera.main;
    }

    public void Show(bool value)
    {
        if (value)
        {
            UIMovement.GetInstance().UI_MyMoveIn(Scaler);
        }
        else
        {
            UIMovement.GetInstance().UI_MyMoveOut(Scaler);
        }
    }

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape) && UIEventSystem.EnableInput && !isClosing)
        {
            OnButtonClose(false);
        }
    }

    IEnumerator RandomShowButton(List<GameObject> buttons)
    {
        while (buttons.Count > 0)
        {
            // Picks a random remaining button, shows it, waits 0.05 s, then drops it from the
            // list. With 3 buttons, all appear within about 0.15 s in shuffled order.
            var index = Random.Range(0, buttons.Count);
            buttons[index].SetActive(true);
            yield return new WaitForSeconds(0.05f);
            buttons.RemoveAt(index);
        }
    }

    void OnButtonClose(bool isClick)
    {
        if (isClick)
            LevelSounds.Instance.PlayAudio("btn_click");
        UIMovement.GetInstance().UI_MyMoveOut(Scaler);
        Aux_BtnAni.grpOut("CoinButton", null);
        isClosing = true;
    }

    void OnEnable()
    {
        // Puts the scroll content back at a fixed start position each time the shop opens.
        scrollContent.anchoredPosition = new Vector2(-9f, -57.55f);
        SDKManager.GetInstance().SetRestoreFun(Restore);
        SetStatusGoldAndDay();

        coinButtons.Clear();
        for (int i = 0; i < buyGoldBtts.Count; i++)
        {
            var btt = buyGoldBtts[i];
            coinButtons.Add(btt.ani.gameObject);
            btt.ani.gameObject.SetActive(false);
        }
        for (int i = 0; i < buyDoubleBtts.Count; i++)
        {
            var btt = buyDoubleBtts[i];
            // Double buttons that SetStatusGoldAndDay has already hidden stay out of the reveal
            // list, so they are not switched back on.
            if (btt.gameObject.activeSelf)
            {
                coinButtons.Add(btt.ani.gameObject);
                btt.ani.gameObject.SetActive(false);
            }
        }
        StartCoroutine(RandomShowButton(coinButtons));

        isClosing = false;

        refreshAds();
    }

    /// <summary>
    /// Counts delayed rechecks in refreshAds; it is reset only when a video is available.
    /// </summary>
    int refreshTime = 0;

    void refreshAds()
    {
        // While no video is ready or videos are locked, it checks again after 1 s. The counter
        // goes 0→1→2→3, and at 3 the next call returns, giving three rechecks after the first
        // check.
        if (!SDKManager.GetInstance().HasVideo() || SDKManager.GetInstance().IsVideoLock())
        {
            if (refreshTime > 2)
                return;

            refreshTime++;

            this.delayCall(() =>
            {
                refreshAds();
            }, 1f);
        }
        else
        {
            refreshTime = 0;
        }
    }

    public void SetStatusGoldAndDay()
    {
        // Before the configured GoldX2StartChapter, the locked view shows and every double-coin
        // button is hidden.
        if (GameData.Instance.solvedLevel.ChapterIndex < SDKInfo.Inst.GoldX2StartChapter)
        {
            ActivePart.SetActive(false);
            LockPart.SetActive(true);
            for (int index = 0; index < buyDoubleBtts.Count; index++)
            {
                buyDoubleBtts[index].gameObject.SetActive(false);
            }
        }
        else
        {
            isUnlockButton = true;
            ActivePart.SetActive(true);
            LockPart.SetActive(false);

            var allDoubleBought = true;
            for (int index = 0; index < buyDoubleBtts.Count; index++)
            {
                var item = buyDoubleBtts[index];
                item.gameObject.SetActive(true);
                if (!item.IsPurchased)
                {
                    allDoubleBought = false;
                }
            }
            // 所有双倍包都购买了，则隐藏双倍包
            if (allDoubleBought && HideItem.activeInHierarchy)
            {
                HideItem.SetActive(false);
                buyGoldBttsRoot.anchoredPosition = Vector3.zero;
            }
        }
    }

    /// <summary>
    /// SDK restore callback: it marks the first double pack whose product id matches, then updates
    /// visibility.
    /// </summary>
    private void Restore(string CoinId)
    {
        for (int index = 0; index < buyDoubleBtts.Count; index++)
        {
            var item = buyDoubleBtts[index];
            if (item.PId == CoinId)
            {
                item.Restore();
                break;
            }
        }
        SetStatusGoldAndDay();
    }

    public void Refresh()
    {
        SetStatusGoldAndDay();
    }
}
