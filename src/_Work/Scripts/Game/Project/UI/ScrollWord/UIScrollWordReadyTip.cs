/*
 * Shows a 3-2-1 countdown and then calls back. Ready fades the group in and restarts DoTimer.
 * DoTimer swaps the sprite every second, with number n using numSprites[n-1], so three sprites are
 * required. When it reaches zero it invokes onFinish, then fades out and deactivates.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class UIScrollWordReadyTip : MonoBehaviour {

    public Image timeImg;
    public CanvasGroup cGroup;
    [Header("数字对应的Sprite")]
    public Sprite[] numSprites = new Sprite[3];
    public float imgSize = 100;


    public void Ready(Action onFinish) {
        gameObject.SetActive(true);
        cGroup.alpha = 0;
        cGroup.DOFade(1f, 0.3f);

        // Stopping first makes a repeated Ready call restart the count rather than run two timers.
        StopAllCoroutines();
        StartCoroutine(DoTimer(onFinish));
    }

    IEnumerator DoTimer(Action onFinish) {
        float totalTime = 3;
        int numIndex = (int)totalTime;
        timeImg.sprite = numSprites[numIndex - 1];
        CalculateImgSize();

        yield return null;  //等待激活容器

        while (true) {
            yield return new WaitForSeconds(1f);

            totalTime -= 1f;
            if (totalTime <= 0)
                break;

            numIndex = (int)totalTime;
            timeImg.sprite = numSprites[numIndex - 1];
            CalculateImgSize();
        }

        yield return null;

        if (onFinish != null)
            onFinish();

        cGroup.DOFade(0, 0.3f).OnComplete(() => {
            gameObject.SetActive(false);
        });
    }

    /// <summary>
    /// 更换文字，需要重新计算大小
    /// </summary>
    void CalculateImgSize() {
        timeImg.SetNativeSize();
        RectTransform rect = (RectTransform)timeImg.transform;
        Vector2 size = rect.sizeDelta;
        // Rescales to a fixed height while keeping the sprite's aspect: a native 50×80 sprite with
        // imgSize 100 becomes 62.5×100.
        float width = imgSize * size.x / size.y;
        size.y = imgSize;
        size.x = width;
        rect.sizeDelta = size;
    }
}
