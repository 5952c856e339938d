/*
 * Coin pack button: it shows its coin amount and a remove-ads badge and buys the configured
 * product. On completion it adds the gold, removes ads if removeAds is set, and refreshes the coin
 * shop.
 */
using UnityEngine;
using UnityEngine.UI;

public class ShopBuyCoinBtt : MonoBehaviour
{
    [Header("SDKInfo中配置的内购ID序号")]
    public int pIdIndex;
    [Header("购买的金币数量")]
    public int gold;
    [Header("是否去广告")]
    public bool removeAds = true;

    public Aux_BtnAni ani;
    public Text goldText;
    public GameObject removeAdsFlag;

    void Start()
    {
        goldText.text = gold + string.Empty;
        removeAdsFlag.SetActive(removeAds);
    }

    public void OnClick()
    {
        LevelSounds.Instance.PlayAudio("btn_click");

        // pIdIndex selects an entry in SDKInfo's product id list.
        var pId = SDKInfo.Inst.product_coins[pIdIndex];
        SDKManager.GetInstance().BuyByProductId(pId, OnFinishBuy);
    }

    void OnFinishBuy(string pId)
    {
        GameData.isRMBPlayer = true;
        GameData.Instance.AddGold(gold);
        if (removeAds)
        {
            GameData.Instance.RemoveAds();
        }
        CoinShop.Instance.Refresh();
    }
}
