/*
 * Button for one double-coin pack, identified by index. It shows whether GameData marks that pack
 * as purchased and buys the product at pIdIndex. On completion or restore it records the purchase
 * and redraws itself. A purchase also extends the double-coin timer and refreshes CoinShop so the
 * shop can hide the section once all packs are bought.
 */
using UnityEngine;
using UnityEngine.UI;

public class ShopBuyDoubleBtt : MonoBehaviour
{
    [Header("SDKInfo中配置的内购ID序号")]
    public int pIdIndex;
    [Header("双倍的天数")]
    public float day;
    [Header("双倍的序号")]
    public int index;

    [Header("按钮动画")]
    public Aux_BtnAni ani;

    public Text Text_Time;
    public Text Text_Price;
    public Image Image_Button;
    public GameObject Go_Get;

    public Sprite bttImageSprite;
    public Color TextPriceColor;

    void OnEnable()
    {
        RefreshStatus();
    }

    void RefreshStatus()
    {
        // GameData stores the flag as an int, and only 1 counts as purchased.
        bool isgoldDoublePurchased = GameData.IsGoldDoublePurchased(index) == 1;
        if (isgoldDoublePurchased)
        {
            Text_Time.gameObject.SetActive(false);
            Go_Get.SetActive(true);
            Text_Price.gameObject.SetActive(false);
            Image_Button.sprite = bttImageSprite;
            // A bought pack disables both the image and the Button component, so further clicks on
            // it do nothing.
            Image_Button.enabled = false;
            Image_Button.transform.GetComponent<Button>().enabled = false;
        }
        else
        {
            Text_Time.gameObject.SetActive(false);
            Go_Get.SetActive(false);
            Text_Price.gameObject.SetActive(true);
            Text_Price.color = TextPriceColor;
            Image_Button.sprite = bttImageSprite;
        }
    }

    public void OnClick()
    {
        LevelSounds.Instance.PlayAudio("btn_click");

        var pId = SDKInfo.Inst.product_coins[pIdIndex];
        SDKManager.GetInstance().BuyByProductId(pId, OnFinishBuy);
    }

    void OnFinishBuy(string pId)
    {
        GameData.isRMBPlayer = true;
        // Adds SDKInfo.FirstDoubleGoldDays converted to seconds. For example, 1.5 days adds 1.5 ×
        // 86400 = 129600 seconds.
        GameData.CoinRewardTimeLeftSeconds += (int)(SDKInfo.Inst.FirstDoubleGoldDays * 24f * 60f * 60f);
        GameData.SetGoldDoublePurchased(index);
        RefreshStatus();
        CoinShop.Instance.Refresh();
    }

    public bool IsPurchased
    {
        get
        {
            return GameData.IsGoldDoublePurchased(index) == 1;
        }
    }
    public string PId { get { return SDKInfo.Inst.product_coins[pIdIndex]; } }

    /// <summary>
    /// Restore marks the pack as purchased and redraws it, but adds no timer seconds.
    /// </summary>
    public void Restore()
    {
        GameData.SetGoldDoublePurchased(index);
        RefreshStatus();
    }
}
