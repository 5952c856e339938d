/*
 * Shows a remove-ads purchase button inside a scrolling list and collapses it once ads are
 * removed. When enabled, it either hides the button and shrinks the content height, or shows the
 * button at full opacity and plays its entrance animation. A click buys the product at pIdIndex
 * through SDKManager. On completion, ads are removed, the images and texts fade out over half a
 * second, and then the same collapse runs.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class CoinRemoveAdsBtt : MonoBehaviour
{
    [Header("SDKInfo中配置的内购ID序号")]
    public int pIdIndex;

    public GameObject bttRoot;
    public Aux_BtnAni bttAni;

    public Image[] bttImages;
    public Text[] bttTxtes;

    public RectTransform content;
    /// <summary>
    /// Content height is read once in Awake before any collapse. The collapsed height is always
    /// computed from this stored value, so collapsing again sets the same height instead of
    /// shrinking it further.
    /// </summary>
    float _oldContentHeight;

    private void Awake()
    {
        _oldContentHeight = content.sizeDelta.y;
    }

    void OnEnable()
    {
        if (GameData.Instance.isAdsRemove)
        {
            bttRoot.SetActive(false);

            var selfTransform = (RectTransform)transform;
            var thisHeight = _oldContentHeight - selfTransform.sizeDelta.y;
            var size = content.sizeDelta;
            size.y = thisHeight;
            content.sizeDelta = size;
        }
        else
        {
            bttRoot.SetActive(true);

            // Alpha is reset to 1 because a finished purchase fades these graphics to 0, and that
            // fade would otherwise persist.
            foreach (var item in bttImages)
            {
                var col = item.color;
                col.a = 1;
                item.color = col;
            }
            foreach (var item in bttTxtes)
            {
                var col = item.color;
                col.a = 1;
                item.color = col;
            }

            bttAni.ui_in(null);
        }
    }

    public void OnClick()
    {
        LevelSounds.Instance.PlayAudio("btn_click");

        var pId = SDKInfo.Inst.product_coins[pIdIndex];
        // If ads are already removed, the store call is skipped and the completion path runs
        // directly.
        if (GameData.Instance.isAdsRemove)
        {
            OnFinishBuy(pId);
        }
        else
        {
            SDKManager.GetInstance().BuyByProductId(pId, OnFinishBuy);
        }
    }

    void OnFinishBuy(string pId)
    {
        GameData.isRMBPlayer = true;
        GameData.Instance.RemoveAds();

        var fadeTime = 0.5f;
        foreach (var item in bttImages)
        {
            item.DOFade(0, fadeTime);
        }
        foreach (var item in bttTxtes)
        {
            item.DOFade(0, fadeTime);
        }
        this.delayCall(() =>
        {
            bttRoot.SetActive(false);

            var selfTransform = (RectTransform)transform;
            var thisHeight = _oldContentHeight - selfTransform.sizeDelta.y;
            var size = content.sizeDelta;
            size.y = thisHeight;
            content.sizeDelta = size;
        }, fadeTime);
    }
}
