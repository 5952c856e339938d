/*
 * Shows a remove-ads purchase button only while GameData says ads are not removed, and wobbles its
 * text root at random intervals. OnEnable either hides the root or restores full alpha on every
 * image and the label, then plays the enter animation. OnClick buys the product at pIdIndex. If
 * ads are already removed it goes straight to OnFinishBuy, which marks the player as paying,
 * removes ads, fades the button out and hides its root. Update decides when a wobble is due, and
 * TxtRootAni starts the DoTxtRootAni coroutine only while the root is active.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;


public class RemoveAdsBtt : MonoBehaviour
{
    /// <summary>
    /// Index into SDKInfo.Inst.product_coins, so it must be inside that array's bounds.
    /// </summary>
    [Header("SDKInfo中配置的内购ID序号")]
    public int pIdIndex;

    public GameObject bttRoot;
    public Aux_BtnAni bttAni;
    public Image[] bttImages;
    public Text bttTxt;
    public RectTransform txtRoot;

    [Header("以下为摆动动画参数")]
    public bool debugAni;
    /// <summary>
    /// Time at which the next wobble fires. It is reset to the current time plus a random value
    /// between minInterval and maxInterval, e.g. 5 to 7 seconds with the defaults.
    /// </summary>
    float _lastTxtAniTime = 0;
    public float time = 0.3f;
    public float tMul = 1;
    public float maxR = 30;
    public float minInterval = 5;
    public float maxInterval = 7;

    void Start()
    {

    }

    void OnEnable()
    {
        _lastTxtAniTime = Time.time + UnityEngine.Random.Range(minInterval, maxInterval);

        if (MonoSingleton<GameData>.Instance.isAdsRemove)
        {
            bttRoot.SetActive(false);
        }
        else
        {
            bttRoot.SetActive(true);
            // Alpha has to be put back because OnFinishBuy fades these graphics to 0, and a
            // re-enabled button would otherwise stay invisible.
            foreach (var item in bttImages)
            {
                var c = item.color;
                c.a = 1;
                item.color = c;
            }
            var ttxt = bttTxt.color;
            ttxt.a = 1;
            bttTxt.color = ttxt;
            bttAni.ui_in();
        }
    }

    public void OnClick()
    {
        MonoSingleton<LevelSounds>.Instance.PlayAudio("btn_click");
        var pid= SDKInfo.Inst.product_coins[pIdIndex];
        if (MonoSingleton<GameData>.Instance.isAdsRemove)
        {
            OnFinishBuy(pid);
        }
        else
            SDKManager.GetInstance().BuyByProductId(pid, OnFinishBuy);
    }

    void OnFinishBuy(String pId)
    {
        GameData.isRMBPlayer = true;
        MonoSingleton<GameData>.Instance.RemoveAds();
        var tDelay=0.5f;
        foreach (var item in bttImages)
        {
            item.DOFade(0, tDelay);
        }
        bttTxt.DOFade(0, tDelay);
        // Hides the root after tDelay, the same length as the fades, so it disappears once they
        // have finished.
        Common_Expand.delayCall(this, () =>
        {
           
            bttRoot.SetActive(false);
        }, tDelay);

    }
    void TxtRootAni()
    {
        // No wobble is started while the button is hidden, though Update still keeps rescheduling.
        if (!bttRoot.activeSelf)
            return;
        StartCoroutine(DoTxtRootAni());
    }
    System.Collections.IEnumerator DoTxtRootAni()
    {
        yield return null;
        var t = 0f;
        var beginTime = Time.time;
        while (t < time)
        {
            t = Time.time - beginTime;
            // The angle is a sine scaled by a linear decay to 0 at t = time. With defaults time
            // 0.3, tMul 1, maxR 30 and t = 0.15, r = 30 × sin(0.15) × 0.5 ≈ 2.2 degrees.
            var r = maxR * Mathf.Sin(t * tMul) * (time - t) / time;
            txtRoot.localEulerAngles = new Vector3(0, 0, r);
            yield return null;
        }
        // The last loop step can overshoot time and give a small negative angle, so the rotation
        // is zeroed explicitly.
        txtRoot.localEulerAngles = Vector3.zero;

    }
    void Update()
    {
        // An Inspector toggle that triggers a single wobble; it is cleared at once so the wobble
        // runs only once.
        if (debugAni)
        {
            debugAni = false;
            TxtRootAni();
        }
        if (_lastTxtAniTime < Time.time)
        {
            _lastTxtAniTime = Time.time + UnityEngine.Random.Range(minInterval, maxInterval);
            TxtRootAni();
        }
    }
}
