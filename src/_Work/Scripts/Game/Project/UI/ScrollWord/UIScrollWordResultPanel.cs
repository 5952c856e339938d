/*
 * Runs the end-of-round result screen. Show sums a gold reward from the length of each selected
 * word and plays staggered entrance effects. It then reveals the claim button if gold was earned,
 * or the quit/play buttons if not. OkBtt flies coins to the coin box; each coin adds its share of
 * gold on arrival. Quit and ContinuePlay both close through DoClose, then exit or restart the
 * round. UIEventSystem.EnableInput is switched off during these transitions and back on from
 * delayed or completion callbacks.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Spine.Unity;
using DG.Tweening;

public class UIScrollWordResultPanel : MonoBehaviour {
    public GameObject scaler;
    public Text addGoldTxt;
    public GameObject goldValueTip;
    public GameObject goldImage;
    public GameObject caidai;
    public Transform giftAniPos;

    public AnimationCurve goldFlyCurve;
    [NonSerialized]
    public UIScrollWordPanel panel;
    public RectTransform dropList;

    public Aux_BtnAni claimBtt;
    public Aux_BtnAni quitBtt;
    public Aux_BtnAni playBtt;
    public Animation tipAni;
    public Aux_BtnAni dropTitleAni;
    public GameObject backGround;
    public Text playBttTxt;
    public SkeletonAnimation bgEffectAni;

    /// <summary>
    /// True while the word drop list is expanded; reset on every enable.
    /// </summary>
    bool isDrop = false;
    /// <summary>
    /// Plays remaining, computed by UpdatePlayBttTxt; ContinuePlay does nothing while it is 0.
    /// </summary>
    int _leftCount = 0;
    int _rewardGold = 0;

    public bool debug = false;

    const string BTT_TAG = "ScrollWordBtt";
    /// <summary>
    /// The quit button's authored x, captured in Awake. It is restored when quit shows beside play,
    /// since quit is moved to x 0 when shown alone.
    /// </summary>
    float _quitBttOldPosX = 0;


    void Awake() {
        RectTransform quitRect = (RectTransform)quitBtt.transform;
        _quitBttOldPosX = quitRect.anchoredPosition.x;
    }

    void Update() {
        // Inspector test switch: one doubled flight of 100 coins, followed by the
        // claim-to-quit/play button swap.
        if (debug) {
            debug = false;

            CreateLargeCoins(true, 100, () => {
                UIEventSystem.EnableInput = true;

                Common_Expand.delayCall(this, () => {
                    claimBtt.ui_out();
                    quitBtt.ui_in();
                    playBtt.ui_in();
                }, 0.25f);
            });
        }
    }

    public void Show() {
        MonoSingleton<LevelSounds>.Instance.PlayAudio("win");

        UIMovement.GetInstance().UI_MyMoveIn(scaler);

        claimBtt.gameObject.SetActive(false);
        quitBtt.gameObject.SetActive(false);
        playBtt.gameObject.SetActive(false);

        caidai.SetActive(false);
        goldImage.SetActive(false);
        tipAni.gameObject.SetActive(false);
        bgEffectAni.gameObject.SetActive(false);

        int gold = 0;
        // Each selected word adds the configured reward for its letter count; the total is kept in
        // _rewardGold for OkBtt.
        for (int i = 0, count = panel.selectedPanel.AllSelectedWords.Count; i < count; i++) {
            string word = panel.selectedPanel.AllSelectedWords[i];
            int rewardGold = ScrollWordConfig.Instance.GetRewardByLetterLength(word.Length);
            gold += rewardGold;
        }
        _rewardGold = gold;
        addGoldTxt.text = "+" + gold;

        dropTitleAni.ui_in();

        Common_Expand.delayCall(this, () => {
            SectionCoinAni(true);
        }, 0.5f);

        //金币提示动画
        Common_Expand.delayCall(this, () => {
            tipAni.gameObject.SetActive(true);
            tipAni.Play("UI_ScrollWordGoldTip_show");
        }, 0.5f);

        //光环
        Common_Expand.delayCall(this, () => {
            bgEffectAni.gameObject.SetActive(true);
            var render = bgEffectAni.GetComponent<MeshRenderer>();
            // The renderer is off until 0.01s later, so it is not drawn before the "rc" animation
            // set just below takes effect.
            render.enabled = false;
            Common_Expand.delayCall(this, () => {
                render.enabled = true;
            }, 0.01f);
            // "rc" plays once, and its Complete handler switches the track to the looping "xh".
            bgEffectAni.AnimationState.SetAnimation(0, "rc", false).Complete += (Spine.TrackEntry obj) => {
                bgEffectAni.AnimationState.SetAnimation(0, "xh", true);
            };
        }, 0.5f);

        Common_Expand.delayCall(this, () => {
            // Earned gold leads to a claim first. With nothing to claim, the remaining-play count
            // is refreshed and quit is shown straight away, with play shown only if plays remain.
            if (gold > 0) {
                claimBtt.gameObject.SetActive(true);
                claimBtt.ui_in();
            } else {
                UpdatePlayBttTxt();

                quitBtt.gameObject.SetActive(true);
                RandomShowQuitAndPlayBtt();
            }
        }, 0.9f);
    }

    void RandomShowQuitAndPlayBtt() {
        // When both buttons are shown, quit returns to its stored x, and a coin flip picks which
        // one enters first, the other following 0.2s later. Quit alone is centred at x 0. If quit
        // is inactive, only play animates in.
        if (quitBtt.gameObject.activeSelf) {
            if (playBtt.gameObject.activeSelf) {
                var quitRect = (RectTransform)quitBtt.transform;
                var quitPos = quitRect.anchoredPosition;
                quitPos.x = _quitBttOldPosX;
                quitRect.anchoredPosition = quitPos;

                quitBtt.gameObject.SetActive(false);
                playBtt.gameObject.SetActive(false);

                // The int Range(0, 2) yields 0 or 1, a 50/50 choice.
                if (UnityEngine.Random.Range(0, 2) == 0) {
                    quitBtt.gameObject.SetActive(true);
                    quitBtt.ui_in();

                    Common_Expand.delayCall(this, () => {
                        playBtt.gameObject.SetActive(true);
                        playBtt.ui_in();
                    }, 0.2f);
                } else {
                    playBtt.gameObject.SetActive(true);
                    playBtt.ui_in();

                    Common_Expand.delayCall(this, () => {
                        quitBtt.gameObject.SetActive(true);
                        quitBtt.ui_in();
                    }, 0.2f);
                }
            } else {
                var quitRect = (RectTransform)quitBtt.transform;
                var quitPos = quitRect.anchoredPosition;
                quitPos.x = 0;
                quitRect.anchoredPosition = quitPos;

                quitBtt.ui_in();
            }
        } else {
            playBtt.ui_in();
        }
    }

    public void OkBtt() {
        SDKManager.GetInstance().ShowAds_Interstitial_Immedicately();

        // Input stays off until every coin has landed and the CreateLargeCoins callback runs.
        UIEventSystem.EnableInput = false;

        claimBtt.ui_out();

        Common_Expand.delayCall(this, () => {
            claimBtt.gameObject.SetActive(false);
        }, 0.3f);

        // The quit/play buttons appear at 0.25s, just before the claim button is deactivated at
        // 0.3s.
        Common_Expand.delayCall(this, () => {
            quitBtt.gameObject.SetActive(true);
            UpdatePlayBttTxt();
            RandomShowQuitAndPlayBtt();
        }, 0.25f);

        // With GameData.isGoldDouble, a second full batch is flown, so the reward is added twice.
        CreateLargeCoins(GameData.isGoldDouble, _rewardGold, () => {
            UIEventSystem.EnableInput = true;
        });
    }


    public void Hide() {
        UIMovement.GetInstance().UI_MyMoveOut(scaler);

        Common_Expand.delayCall(this, () => {
            gameObject.SetActive(false);
        }, 0.3f);
    }

    void OnEnable() {
        isDrop = false;
    }

    void UpdatePlayBttTxt() {
        DateTime now = DateTime.Now;
        var lastPlayTime = DateUtil.ParseDateTimeOrNow(ScrollWordData.Data.lastRefreshDate);
        TimeSpan span = now - lastPlayTime;

        // If more than refreshInterval hours have passed since the stored refresh date, the full
        // countPerRefresh is shown. Otherwise the saved nowCount is used, but only when that date
        // is in the past; if not, _leftCount keeps its previous value. Example: countPerRefresh 5
        // and nowCount 2 give "2/5".
        if (span.TotalHours > ScrollWordConfig.Instance.refreshInterval) {
            _leftCount = ScrollWordConfig.Instance.countPerRefresh;
        } else {
            if (span.TotalSeconds > 0)
                _leftCount = ScrollWordData.Data.nowCount;
        }

        if (_leftCount > 0) {
            playBtt.gameObject.SetActive(true);
            playBttTxt.text = _leftCount + "/" + ScrollWordConfig.Instance.countPerRefresh;
        } else {
            playBtt.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// 展开应收集的单词
    /// </summary>
    public void ToggleDropList() {
        MonoSingleton<LevelSounds>.Instance.PlayAudio("btn_click");

        // Input is blocked for 0.3s, the length of the scale tween, so a second toggle cannot land
        // mid-animation.
        UIEventSystem.EnableInput = false;

        // Collapsing brings back whichever buttons are active; expanding sends them out so the
        // list is not covered. DOKill lets a reversal start from the current scale.
        if (isDrop) {
            isDrop = false;

            if (claimBtt.gameObject.activeSelf)
                claimBtt.ui_in();
            RandomShowQuitAndPlayBtt();

            dropList.DOKill();
            dropList.DOScaleY(0, 0.3f);
        } else {
            isDrop = true;

            if (claimBtt.gameObject.activeSelf)
                claimBtt.ui_out();
            if (quitBtt.gameObject.activeSelf)
                quitBtt.ui_out();
            if (playBtt.gameObject.activeSelf)
                playBtt.ui_out();

            dropList.DOKill();
            dropList.DOScaleY(1, 0.3f);
        }

        Common_Expand.delayCall(this, () => {
            UIEventSystem.EnableInput = true;
        }, 0.3f);
    }

    public void Quit() {
        UIEventSystem.EnableInput = false;

        MonoSingleton<LevelSounds>.Instance.PlayAudio("btn_click");

        DoClose();

        // The UI manager is fetched before Exit; its callback resets the button proxies and both
        // setting modes to the start scene, then shows the start UI.
        var uiManager = PausedPanel.Instance.UIManager;
        UIScrollWordPanel.Instance.Exit(() => {
            UIEventSystem.EnableInput = true;

            uiManager.exitBttProxy = null;
            uiManager.closeBttProxy = null;
            uiManager.homeBttProxy = null;
            uiManager.mode = SettingMode.startScene;
            CommonUIManager.Instance.setBtt.SettingMode = SettingMode.startScene;
            StartUIManager.Instance.gameObject.SetActive(true);
        });
    }

    void DoClose() {
        // Sends out every button tagged with BTT_TAG at once.
        Aux_BtnAni.grpOut(BTT_TAG);
        tipAni.Play("UI_ScrollWordGoldTip_hide");

        MyDotweenAdd.FadeTo(backGround, 0, 0.3f, Ease.Linear);
        // After the fade, alpha is put back to 1 so the background is visible the next time the
        // panel opens; then the panel deactivates itself.
        MyDotweenAdd.FadeTo(backGround, 0, 0.3f, Ease.Linear, () => {
            backGround.GetComponent<CanvasGroup>().alpha = 1;
            this.gameObject.SetActive(false);
        });
    }

    public void ContinuePlay() {
        MonoSingleton<LevelSounds>.Instance.PlayAudio("btn_click");

        // With no plays left the click only plays a sound; otherwise the panel closes and a new
        // round begins 0.3s later.
        if(_leftCount > 0) {
            UIEventSystem.EnableInput = false;
            DoClose();
            Common_Expand.delayCall(this, () => {
                UIScrollWordPanel.Instance.ReadyAndBegin();
                UIEventSystem.EnableInput = true;
            }, 0.3f);
        }
    }


    /// <summary>
    /// Showing scales the ribbon and gold image from 0 to 1 over 0.5s and spawns the gift effect.
    /// Hiding scales them to 0 and deactivates them when done.
    /// </summary>
    void SectionCoinAni(bool show) {
        float time = 0.5f;
        if (show) {
            caidai.SetActive(true);
            caidai.transform.localScale = Vector3.zero;
            caidai.transform.DOScale(1f, time);

            goldImage.gameObject.SetActive(true);

            goldImage.transform.localScale = Vector3.zero;
            goldImage.transform.DOScale(1f, time);

            goldValueTip.SetActive(true);

            //锦旗动画
            InitVictoryAni();
        } else {
            caidai.transform.DOScale(0, time);
            goldImage.transform.DOScale(0, time).OnComplete(() => {
                goldImage.gameObject.SetActive(false);
                caidai.gameObject.SetActive(false);
            });
        }
    }

    private void InitVictoryAni() {
        // The pooled gift effect is placed at giftAniPos with sorting order 6, one below the
        // flying coins' default of 7.
        Transform giftAni = PoolMaster.GetInstance().SpawnItem(PoolType.PSGift, giftAniPos.position, Quaternion.identity);
        giftAni.transform.localScale = Vector3.one;
        Renderer[] rends = giftAni.GetComponentsInChildren<Renderer>();
        foreach (var item in rends) {
            item.sortingOrder = 6;
        }
    }

    private void CreateLargeCoins(bool isDouble, int goldCount, System.Action endCall = null) {
        CreateFlyCoins(isDouble, goldImage.transform, goldImage.transform.position, endCall, goldCount);
    }



    /// <summary>
    /// 创建飞行金币
    /// </summary>
    /// <param name="isDouble">是否是双倍金币</param> 
    /// <param name="parent">金币的父物体</param>
    /// <param name="StartPos">创建的初始位置</param>
    /// <param name="endcall">飞行完成之后的回调</param>
    private void CreateFlyCoins(bool isDouble, Transform parent, Vector3 StartPos, System.Action endCall = null, int CoinCount = 25) {
        // A doubled reward flies a second identical batch 0.25–0.4s later. Each batch adds the
        // full count and calls endCall on its own, so endCall runs twice.
        int newSortingOrder = 7;
        if (isDouble) {
            DoCreateFlyCoins(parent, StartPos, endCall, CoinCount);
            //生成副本飞行图片
            Common_Expand.delayCall(this, () => {
                DoCreateFlyCoins(parent, StartPos, endCall, CoinCount);
            }, UnityEngine.Random.Range(0.25f, 0.4f));
        } else {
            DoCreateFlyCoins(parent, StartPos, endCall, CoinCount, newSortingOrder);
        }
    }

    //实例化金币
    DG.Tweening.Tween DoCreateFlyCoins(Transform parent, Vector3 StartPos, System.Action endCall = null, int CoinCount = 25, int newSortingOrder = 7) {
        // A count of zero or less skips the animation, calls endCall at once and returns null.
        if (CoinCount <= 0) {
            if (endCall != null)
                endCall();
            return null;
        }

        float FlyTime = 0.8f;
        GameObject goldPrefab = (GameObject)ResourceManager.LoadObject("Prefab", "CoinImage");
        Tween goldTween = null;
        float flyDuration;
        int index = 0;

        //动画数量
        int flyGoldCount = 10;
        // The count is split over at most 10 coins, with the remainder going to the first. For
        // example, 25 gives 10 coins of 2, plus 5 extra on coin 0 (7); 100 gives 10 of 10; 3 gives
        // 3 of 1.
        if (CoinCount < flyGoldCount)
            flyGoldCount = CoinCount;
        int singleGoldNum = 0;
        if (flyGoldCount > 0)
            singleGoldNum = CoinCount / flyGoldCount;
        //多余的金币数
        int surplusGoldNum = CoinCount - flyGoldCount * singleGoldNum;

        for (int i = 0; i < flyGoldCount; ++i) {
            flyDuration = UnityEngine.Random.Range(0.9f, 1.1f) * FlyTime;

            GameObject flyGold = UnityEngine.Object.Instantiate(goldPrefab);
            flyGold.transform.position = StartPos;
            if (parent != null) {
                flyGold.transform.SetParent(parent);
            }
            flyGold.transform.localScale = Vector3.one;
            // Each coin gets its own Canvas with overrideSorting so its order applies; the pooled
            // fire particle follows it one order higher.
            flyGold.AddComponent<Canvas>().overrideSorting = true;
            flyGold.GetComponent<Canvas>().sortingOrder = newSortingOrder;

            Transform particle = PoolMaster.GetInstance().SpawnItem(PoolType.PSFire, flyGold.transform.position, Quaternion.identity);
            PoolMaster.GetInstance().SetFollowTarget(particle, flyGold.transform);
            particle.localScale = Vector3.one;
            particle.GetComponent<Renderer>().sortingOrder = newSortingOrder + 1;

            // Catmull-Rom path: from the start, out 220–520 units in a random direction, then
            // through the midpoint toward the coin box (rotated by up to ±15°), and finally to the
            // coin box button.
            Vector3[] path = new Vector3[4];
            path[0] = flyGold.transform.position;
            path[3] = CommonUIManager.Instance.coinBoxBtt.GetCoinBoxButtonPosition();

            Vector3 dirV3 = new Vector3(UnityEngine.Random.Range(-1f, 1f), UnityEngine.Random.Range(-1f, 1f));
            dirV3.Normalize();
            path[1] = path[0] + dirV3 * UnityEngine.Random.Range(220f, 520f);
            path[2] = path[1] + Common_Expand.rotateZ((path[3] - path[1]) * 0.5f, UnityEngine.Random.Range(-15f, 15f));

            goldTween = flyGold.transform.DOPath(path, flyDuration, PathType.CatmullRom, PathMode.Full3D, 10).SetEase(goldFlyCurve);
            flyGold.transform.localEulerAngles = new Vector3(0, 0, UnityEngine.Random.Range(-45f, 45f));

            //金币的层级状态
            float sign = UnityEngine.Random.Range(0, 2) == 1 ? 1 : -1;
            Vector3 v3 = Vector3.zero;
            v3.y = UnityEngine.Random.Range(0f, 90f) * sign;
            flyGold.transform.DORotate(v3, flyDuration, RotateMode.LocalAxisAdd);

            int singleValue = singleGoldNum;
            if (i == 0)
                singleValue = singleGoldNum + surplusGoldNum;
            // On arrival the coin is destroyed and its share is added. index is shared by every
            // coin in this call, so endCall fires once the last coin of this batch lands.
            goldTween.OnComplete(() => {
                UnityEngine.Object.Destroy(flyGold.gameObject);
                MonoSingleton<GameData>.Instance.AddGold(singleValue);
                index++;
                if (index == flyGoldCount) {
                    endCall();
                }
            });
        }
        // Returns only the last coin's path tween.
        return goldTween;
    }
}
