/*
 * Coin counter button in the common UI. While enabled, it mirrors GameData gold through the
 * onGoldChange event, and it opens the coin shop on click. While GameData.isGoldDouble holds,
 * Update turns on the coinAdvance indicator, and a coroutine updates its fill, color and time-left
 * text twice a second until doubling ends, then hides it. It can also raise its button and text
 * above other UI by giving each an override-sorting canvas.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class CoinBoxButton : ABaseBttController
{
    public Color startColor;
    public Color endColor;
    public Image processImage;
    public Text timeLeftText;
    public GameObject coinAdvance;

    public Text coinText;

    static Action ti;

    void OnEnable()
    {
        // Subscribed on enable and removed on disable, so a hidden button does not handle gold
        // changes.
        GameData.onGoldChange += OnCoinAdd;

        var value = GameData.Instance.GetGoldValue();
        coinText.text = value + string.Empty;
        // Disabling the object stops its coroutines, so the countdown restarts here if the
        // indicator was left active.
        if (coinAdvance.activeSelf)
            StartCoroutine("CountDownDoubleCoin");
    }

    void OnDisable()
    {
        GameData.onGoldChange -= OnCoinAdd;
    }

    public void OnButtonCoinBox()
    {
        LevelSounds.Instance.PlayAudio("btn_click");
        UIMovement.GetInstance().UI_MyMoveIn(CoinShop.Instance.Scaler);

        this.delayCall(() =>
        {
            Aux_BtnAni.grpIn("CoinButton", null);
        }, 0.01f);
    }

    void OnCoinAdd(int value)
    {
        // Only positive changes play the coin sound; the text always shows GameData's total, not
        // the change value.
        if (value > 0)
        {
            LevelSounds.Instance.PlayAudio("gold_got");
        }
        var goldValue = GameData.Instance.GetGoldValue();
        coinText.text = goldValue + string.Empty;
    }

    void Update()
    {
        if (GameData.isGoldDouble)
        {
            ShowDoubleCoinEffect();
        }
    }

    public void Show(bool value)
    {
        gameObject.SetActive(value);
        coinText.gameObject.SetActive(value);
    }

    public Vector3 GetCoinBoxButtonPosition()
    {
        var pos = btt.transform.position;
        pos.x += 108.4f;
        pos.y -= 13.5f;
        return pos;
    }

    //排序
    public void ShowToFrontOrder(int order = 6)
    {
        var canvas = btt.transform.GetComponentOrAdd<Canvas>();
        canvas.enabled = true;
        canvas.overrideSorting = true;
        canvas.sortingOrder = order;

        canvas = coinText.transform.GetComponentOrAdd<Canvas>();
        canvas.enabled = true;
        canvas.overrideSorting = true;
        canvas.sortingOrder = order;
    }

    /// <summary>
    /// 取消显示层级
    /// </summary>
    public void CancelShowToFront()
    {
        var canvas = btt.transform.GetComponentOrAdd<Canvas>();
        if (canvas != null)
        {
            Destroy(canvas);
        }
        canvas = coinText.GetComponent<Canvas>();
        if (canvas != null)
        {
            Destroy(canvas);
        }
    }

    public void ShowDoubleCoinEffect()
    {
        // Only starts when the indicator is not showing yet, so the per-frame call from Update
        // does not restart the countdown.
        if (!coinAdvance.activeInHierarchy)
        {
            coinAdvance.SetActive(true);
            StopCoroutine("CountDownDoubleCoin");
            StartCoroutine("CountDownDoubleCoin");
        }
    }

    IEnumerator CountDownDoubleCoin()
    {
        while (GameData.isGoldDouble)
        {
            processImage.color = GetCurrentColor();
            processImage.fillAmount = GameData.CoinRewardTimeLeftPercentage;
            timeLeftText.text = GameData.CoinRewardTimeLeft;
            // 每秒更新2次
            yield return new WaitForSeconds(0.5f);
        }
        coinAdvance.SetActive(false);
    }

    Color GetCurrentColor()
    {
        // Moves red toward endColor first, then green toward endColor; blue stays 0 and alpha
        // stays 1. With start (r 0, g 1) and end (r 1, g 0), the span is 2. At 75% time left, val
        // = 0.5, giving r 0.5 and g 1. At 25% left, val = 1.5, giving r 1 and g 0.5.
        float val = (startColor.g - endColor.g + endColor.r - startColor.r) * (1 - GameData.CoinRewardTimeLeftPercentage);
        Color col = new Color(0f, 0f, 0f, 1f);
        if (val < endColor.r - startColor.r)
        {
            col.r = startColor.r + val;
            col.g = startColor.g;
        }
        else
        {
            col.r = endColor.r;
            col.g = startColor.g + endColor.r - startColor.r - val;
        }
        return col;
    }
}
