/*
 * Runs a reward-wheel popup. Start slides the wheel in and, if the spin cooldown is still running,
 * either switches to an ad-paid spin when an interstitial is available or disables the start
 * button. In both cases it runs CountDown until GameData.isReadyToSpin. OnStartButtonClick leads
 * to DoRotate, which picks a weighted sector with GetReward, spins the reward ring to it over 6
 * seconds, then instantiates the reward canvas for that SpinReward. After a free spin the wheel
 * offers an ad spin if an interstitial exists; otherwise it closes itself. GameData.isAdsCalled is
 * a one-shot guard shared with the reward screen.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class SpinManager : MonoBehaviour {

    public RectTransform        _spin;
    public RectTransform        _rewards;
    public AnimationCurve       _spinMoveInCurve;
    public AnimationCurve       _ShineCurve;
    public AnimationCurve       _ShineTimeCurve;
    public AnimationCurve       _RotateCurve;
    
    public GameObject       _TimeLeftGo;
    public GameObject       _CDCross;
    public GameObject       _BackgroudMask;
    public GameObject       _CloseButton;
    public GameObject       _rewardCanvas;
    public GameObject       _partical_whiteLight;
    public GameObject       _partical_BG;
    public GameObject       _partical_Rotate;
    public GameObject       _partical_shine;

    public LampShine[]      _lights;
    public Sprite           sprite_Start;
    public Sprite           sprite_AdsRotate;
    public Image            Image_Curtain;
    public Image            Image_Start;
    /// <summary>
    /// True from the start of a spin until the reward canvas is created; OnCloseButtonClick refuses
    /// to close while it is set.
    /// </summary>
    bool                    isRotating = false;
    /// <summary>
    /// When true the next spin is paid for by an interstitial rather than the free cooldown spin;
    /// it also makes a close report the spin as used.
    /// </summary>
    bool                    isAdsRotate = false;
    public Button           _StartButton;
    public Text             _TextTimeLeft;
    public Color            _ColorCD;
    public GameObject       _HandAnim_Go;

    public Spine.Unity.SkeletonAnimation _HandAnim;

    void Start()
    {
        GetComponent<Canvas>().worldCamera = Camera.main;

        // From() animates from the given value to the current one: the curtain fades in from
        // transparent, and the wheel drops from y 1000 to its layout position. The close button
        // appears only after the drop completes.
        Image_Curtain.DOFade(0f, 0.5f).From();
        _spin.DOAnchorPosY(1000f, 0.5f).From().SetEase(Ease.OutBack).OnComplete(()=> {
            _CloseButton.SetActive(true);
            _CloseButton.transform.DOScale(0, 0.5f).From().SetEase(Ease.OutBack);
        });
        
        if (!GameData.isReadyToSpin)
        {
            if (SDKManager.GetInstance().HasInterstitial())
            {
                isAdsRotate = true;
                Image_Start.sprite = sprite_AdsRotate;
            }
            else
            {
                _StartButton.enabled = false;
                _HandAnim_Go.SetActive(false);
                Image_Start.color = _ColorCD;
                _CDCross.SetActive(true);
            }
            // The coroutine keeps the timer text updated and restores the free-spin button once
            // the cooldown ends.
            StartCoroutine("CountDown");
            MyDotweenAdd.FadeFrom(_TimeLeftGo, 0f, 0.5f, Ease.Linear);
        }
        else
        {
            _TimeLeftGo.SetActive(false);
        }        
    }

    IEnumerator CountDown()
    {
        _TimeLeftGo.SetActive(true);
        while (!GameData.isReadyToSpin)
        {
            // D2 needs integer values, so this is an integer minutes:seconds split, e.g. 125 gives
            // "02:05". The text is refreshed every 0.5 s.
            _TextTimeLeft.text = string.Format("{0:D2}:{1:D2}", GameData.SpinCDTimeLeft / 60, GameData.SpinCDTimeLeft % 60);
            yield return new WaitForSeconds(0.5f);
        }
        // When the cooldown ends the wheel returns to free-spin mode, even if it was in ad-spin
        // mode.
        _StartButton.enabled = true;
        _HandAnim_Go.SetActive(true);
        _HandAnim.state.SetAnimation(0, "dj",true);
        Image_Start.color = Color.white;
        _CDCross.SetActive(false);
        _TimeLeftGo.SetActive(false);
        isAdsRotate = false;
        Image_Start.sprite = sprite_Start;

    }

    public void OnStartButtonClick()
    {
        // While the 10-second lock is active, a click is ignored; DoRotate restarts the lock when
        // the spin actually begins.
        if (Common_Expand.isTimeLock("OnStartButtonClick_Spin",10f))
        {
            return;
        }
        // Disabling the button is delayed by 0.1 s. For free spins it is re-enabled 10 s later;
        // for ad spins it stays off.
        Common_Expand.delayCall(this, () => {
            _StartButton.enabled = false;
            _HandAnim.state.SetAnimation(0, "tc", false).Complete += (Spine.TrackEntry t) =>
            {
                _HandAnim_Go.SetActive(false);
            };

            if (!isAdsRotate)
            {
                Common_Expand.delayCall(this, () => {
                    _StartButton.enabled = true;
                    _HandAnim_Go.SetActive(true);
                    _HandAnim.state.SetAnimation(0, "dj", true);
                }, 10f);
            }
        }, 0.1f);

        MonoSingleton<LevelSounds>.Instance.PlayAudio("btn_click");

        // Clearing the shared flag lets the next DoRotate run; DoRotate sets it, so any further
        // call returns immediately.
        GameData.isAdsCalled = false;
        if (isAdsRotate)
        {
            // The spin does not wait for the ad to finish. It starts after AdsFailRewardDelayTime
            // whatever the ad does.
            SDKManager.GetInstance().ShowAds_Interstitial_Immedicately(null);
            Common_Expand.delayCall(this, () =>
            {
                DoRotate();
            }, SDKInfo.Inst._AdsInfos.AdsFailRewardDelayTime);
        }
        else
        {
            // A free spin uses up the ready state, which puts the wheel back on cooldown.
            GameData.isReadyToSpin = false;
            DoRotate();
        }
    }

    void DoRotate()
    {
        if (GameData.isAdsCalled)
        {
            return;
        }
        GameData.isAdsCalled = true;
        // Resetting and then re-checking the lock starts a fresh 10-second window from the moment
        // the spin begins.
        Common_Expand.ResetTimeLock("OnStartButtonClick_Spin");
        Common_Expand.isTimeLock("OnStartButtonClick_Spin", 10f);

        Common_Expand.delayCall(this, () => {
            MonoSingleton<LevelSounds>.Instance.PlayAudio("wheel", "wheel");
        }, 0.1f);

        isRotating = true;
        int index = GetReward();
                               
        // Eight 45-degree sectors. The base -7177.5 equals 19 full turns plus -337.5 degrees, and
        // FastBeyond360 keeps all the full turns. For example, index 2 ends at -7087.5 degrees.
        _rewards.DORotate(new Vector3(0f, 0f, -7177.5f + index * 45), 6f, RotateMode.FastBeyond360).SetEase(_RotateCurve).OnComplete(() => {
            // The first spin activates the light burst; later spins restart its particle system.
            if (!_partical_whiteLight.activeInHierarchy)
            {
                _partical_whiteLight.SetActive(true);
            }
            else
            {
                _partical_whiteLight.GetComponent<ParticleSystem>().Stop();
                _partical_whiteLight.GetComponent<ParticleSystem>().Play();
            }

            MonoSingleton<LevelSounds>.Instance.StopTagAudio("wheel");
            MonoSingleton<LevelSounds>.Instance.PlayAudio("wheel_end");

            Common_Expand.delayCall(this, () =>
            {
                // The index is cast straight to SpinReward, so the order of weights in GetReward
                // must match the enum values for the shown reward to be the one drawn.
                Instantiate(_rewardCanvas).gameObject.GetComponent<SpineRewardManager>().initReward((SpinReward)index);
                {
                    isRotating = false;
                    // After an ad spin, or when no interstitial is available, the wheel closes
                    // itself after 0.2 s with isClick false, which reports the spin as used.
                    // Otherwise it switches to ad-spin mode and restarts the countdown.
                    if (isAdsRotate || !SDKManager.GetInstance().HasInterstitial())
                    {
                        Common_Expand.delayCall(this, () => {
                            OnCloseButtonClick(false);
                        }, 0.2f);
                    }
                    else
                    {
                        isAdsRotate = true;
                        Image_Start.sprite = sprite_AdsRotate;
                        StartCoroutine("CountDown");
                    }
                }
            }, 1.5f);
		});

        // The first spin activates the particle objects; later spins stop and replay them so they
        // start from the beginning.
        if (!_partical_BG.activeInHierarchy)
        {
            _partical_BG.SetActive(true);
            _partical_Rotate.SetActive(true);
            _partical_shine.SetActive(true);
        }
        else
        {
            _partical_BG.GetComponent<ParticleSystem>().Stop();
            _partical_BG.GetComponent<ParticleSystem>().Play();
            _partical_Rotate.GetComponent<ParticleSystem>().Stop();
            _partical_Rotate.GetComponent<ParticleSystem>().Play();
            _partical_shine.GetComponent<ParticleSystem>().Stop();
            _partical_shine.GetComponent<ParticleSystem>().Play();
        }
        _spin.DOShakeAnchorPos(6f, 10, 100).SetEase(_RotateCurve);
        for (int i = 0,Length = _lights.Length; i< Length; i++)
        {
            _lights[i].StartShine(_ShineTimeCurve,_ShineCurve,4f,0.2f,2f);
        }
    }

    /// <summary>
    /// This is a weighted pick. The eight weights from SDKInfo are summed, and a random integer in
    /// [0, sum) selects the first index whose running sum exceeds it. With weights
    /// 10,5,10,20,5,20,10,20 and a roll of 27, the running sums are 10,15,25,35, so index 3 is
    /// chosen. If all weights are 0, the roll is 0, nothing matches, and the Empty value is
    /// returned.
    /// </summary>
    public int GetReward()
    {
        int index = (int)SpinReward.Empty;
        List<int> ProbabilityList = new List<int>();
        ProbabilityList.Add(SDKInfo.Inst._spinRate.HintX2);
        ProbabilityList.Add(SDKInfo.Inst._spinRate.GoldX160);
        ProbabilityList.Add(SDKInfo.Inst._spinRate.HintX1);
        ProbabilityList.Add(SDKInfo.Inst._spinRate.GoldX20);
        ProbabilityList.Add(SDKInfo.Inst._spinRate.Sale);
        ProbabilityList.Add(SDKInfo.Inst._spinRate.GoldX40);
        ProbabilityList.Add(SDKInfo.Inst._spinRate.Empty);
        ProbabilityList.Add(SDKInfo.Inst._spinRate.GoldX80);
        int ProbabilitySum = 0;                                                      //和
        int ProbabilityRunningSum = 0;                                          //临时和
        for (int i = 0,Length = ProbabilityList.Count; i< Length; i++)
        {
            ProbabilitySum += ProbabilityList[i];
        }
        int RandomValue = UnityEngine.Random.Range(0, ProbabilitySum);
        for (int i = 0, Length = ProbabilityList.Count; i < Length; i++)
        {
            ProbabilityRunningSum += ProbabilityList[i];
            if (RandomValue<ProbabilityRunningSum)
            {
                index = i;
                break;
            }
        }
        return index;
    }
    /// <summary>
    /// Ignored during a spin and for 1 s after a previous close. isClick is false only for the
    /// automatic close, which always reports the spin as used.
    /// </summary>
    public void OnCloseButtonClick(bool isClick=true)
    {
        if (isRotating)
        {
            return;
        }
        if(Common_Expand.isTimeLock("onCloseButtonClick_Spin",1f))
        {
            return;
        }
        MoveOut();
        if(isAdsRotate || !isClick)
        {
            CreateGameLevel.Instance.spinUsed();
        }
    }
    private void MoveOut()
    {
        Image_Curtain.DOFade(0f, 0.5f);
        MyDotweenAdd.FadeTo(_spin.gameObject, 0f, 0.5f, Ease.Linear);
        _spin.transform.DOScale(0f, 0.5f).SetEase(Ease.InBack).OnComplete(()=>
        {
            _spin.gameObject.SetActive(false);
            // If the white-light burst is active, it gets another 0.5 s before the popup is
            // destroyed.
            if (_partical_whiteLight.activeInHierarchy)
            {
                Common_Expand.delayCall(this,()=> {
                    Destroy(gameObject);
                },0.5f);
            }
            else
            {
                Destroy(gameObject);
            }                                  
            // This still runs because Unity's Destroy takes effect only at the end of the frame.
            _BackgroudMask.SetActive(false);
        });
        _CloseButton.transform.DOScale(0f, 0.5f).SetEase(Ease.InBack);
        MyDotweenAdd.FadeTo(_TimeLeftGo, 0f, 0.4f, Ease.Linear);
    }
}
