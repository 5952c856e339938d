/*
 * Shows a reward from the wheel, or a gift when isDicGift is set, and pays it out. initReward
 * activates the matching image and particles and sets the label. After 0.8 s it shows Claim, plus
 * an Ads button when a video is ready and doubling is allowed. Empty shows Quit, and Sale shows
 * Buy and GiveUp. OnButtonClick pays the base amount for Claim, Buy and Quit; the Ads button is
 * handed to AdsCallBack, which may double the payout. Each payout path removes the screen with
 * MoveOut, then either reports the spin as used or adds to the gift open count.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;



public class SpineRewardManager : MonoBehaviour {

    [SerializeField]
    GameObject Go_Rewards;
    [SerializeField]
    GameObject ImageRewards;
    [SerializeField]
    GameObject Partical_RewardNull_RC;
    [SerializeField]
    GameObject Partical_RewardNull_XH;
    [SerializeField]
    GameObject Partical_Reward_RC;
    [SerializeField]
    GameObject Partical_Reward_XH;
    [SerializeField]
    GameObject Button_Claim;
    [SerializeField]
    GameObject Button_Ads;
    [SerializeField]
    GameObject Button_Quit;
    [SerializeField]
    GameObject Button_Buy;
    [SerializeField]
    GameObject Button_GiveUp;
    [SerializeField]
    Text Text_Reward;
    [SerializeField]
    Image Image_Curtain;
    [SerializeField]
    Image Image_Bar;
    [SerializeField]
    Color _emptyColor;
    /// <summary>
    /// Emitters in the active reward particle group, filled by initReward; MoveOut turns off their
    /// emission.
    /// </summary>
    private ParticleSystem[] _systems;
    [Header("购买的金币数量")]
    public int              speicaliGoldValue=480;

    [Header("购买的商店序号")]
    public int pIdIndex = 8;
    
    SpinReward _reward = SpinReward.Empty;

    /// <summary>
    /// initReward overwrites this. When it is true, payout adds to Dic_GiftOpenCount instead of
    /// calling spinUsed.
    /// </summary>
    bool isDicGift = true;
    /// <summary>
    /// 初始化转盘获取的奖励，isDicGift用于表示是不是性格测试的奖励
    /// </summary>
    public void initReward(SpinReward reward,bool isDicGift=false)
    {
        this.isDicGift = isDicGift;
        GetComponent<Canvas>().worldCamera = Camera.main;

        _reward = reward;
        // Expects a child named after the enum's numeric value, e.g. a value of 3 looks up
        // "ImageReward3".
        ImageRewards.transform.Find("ImageReward" + (int)_reward).gameObject.SetActive(true);
        ImageRewards.transform.DOScale(0f, 1).From().SetEase(Ease.OutBack);
        switch (_reward)
        {
            case SpinReward.Empty:
                Text_Reward.text = "TRY NEXT TIME";
                Image_Bar.color = _emptyColor;
                Button_Quit.SetActive(true);
                break;
            case SpinReward.GoldX160:
                Text_Reward.text = "Gold x" + 160;
                break;
            case SpinReward.GoldX80:
                Text_Reward.text = "Gold x" + 80;
                break;
            case SpinReward.GoldX40:
                Text_Reward.text = "Gold x" + 40;
                break;
            case SpinReward.GoldX20:
                Text_Reward.text = "Gold x" + 20;
                break;
            case SpinReward.HintX1:
                Text_Reward.text = "Hint x" + 1;
                break;
            case SpinReward.HintX2:
                Text_Reward.text = "Hint x" + 2;
                break;
            case SpinReward.Sale:
                Text_Reward.text = "Special Offer";
                Button_Buy.SetActive(true);
                Button_GiveUp.SetActive(true);
                break;
            case SpinReward.Gold_Dic:
                Text_Reward.text = "Gold x" + GameData.Dic_CurrentGiftGold;
                break;
            default:
                break;
        }

        Common_Expand.delayCall(this, () => {

            // Empty and Sale have their own buttons, so they get no Claim.
            if (_reward != SpinReward.Empty && _reward != SpinReward.Sale)
            {
                Button_Claim.SetActive(true);
                if (SDKManager.GetInstance().HasVideo() && SDKInfo.Inst._doubleAdsState != DoubleAdsState.Close && !(_reward==SpinReward.Gold_Dic && GameData.isGoldDouble))
                {
                    Button_Ads.SetActive(true);
                }
                else
                {
                    // Without an Ads button beside it, Claim is moved to world x 0.
                    Vector2 v= Button_Claim.transform.position;
                    v.x = 0;
                    Button_Claim.transform.position = v;
                }
            }
        },0.8f);

        // Both the curtain and the bar fade in from transparent.
        Image_Curtain.DOFade(0f, 0.5f).From();
        MyDotweenAdd.FadeFrom(Image_Bar.gameObject, 0f, 0.5f, Ease.Linear);
        
        if (_reward == SpinReward.Empty)
        {
            Partical_RewardNull_RC.SetActive(true);
            Partical_RewardNull_XH.SetActive(true);
            _systems = Partical_RewardNull_XH.GetComponentsInChildren<ParticleSystem>();
        }
        else
        {
            
            Partical_Reward_RC.SetActive(true);
            Partical_Reward_XH.SetActive(true);
            _systems = Partical_Reward_XH.GetComponentsInChildren<ParticleSystem>();
        }
        
    }

    void MoveOut()
    {
        // Turning off emission lets particles already in flight finish instead of vanishing;
        // _systems stays null if initReward never ran.
        if (_systems != null)
        {
            for (int i = 0, Length = _systems.Length; i < Length; i++)
            {
                ParticleSystem.EmissionModule em = _systems[i].emission;
                em.enabled = false;
            }
        }
        
        MoveOut(Button_Ads);
        MoveOut(Button_Buy);
        MoveOut(Button_Claim);
        MoveOut(Button_GiveUp);
        MoveOut(Button_Quit);
        MoveOut(ImageRewards);
        MoveOut(Partical_Reward_XH);
        MoveOut(Partical_RewardNull_XH);
                
        MyDotweenAdd.FadeTo(Go_Rewards, 0f, 0.5f, Ease.Linear);
        Image_Curtain.DOFade(0f, 0.5f).OnComplete(() => {
            Image_Curtain.gameObject.SetActive(false);
            Destroy(this.gameObject);
        });
    }

    /// <summary>
    /// Only active objects are tweened; inactive ones are left unchanged, so calling this on every
    /// button is harmless.
    /// </summary>
    private void MoveOut(GameObject go)
    {
        if (go.activeInHierarchy)
        {
            go.transform.DOScale(0, 0.5f).SetEase(Ease.InBack).OnComplete(() => {
                go.SetActive(false);
            });
        }
    }

    /// <summary>
    /// Gold from the purchase is added only when the store calls this back. This happens apart from
    /// the screen's own payout, which for Sale pays nothing.
    /// </summary>
    void OnFinishBuy(string pid)
    {
        GameData.Instance.AddGold(speicaliGoldValue);
    }

    /// <summary>
    /// index 0 is Claim, 1 is Ads, 2 is Buy and 3 is Quit or GiveUp. Because isDouble and
    /// Coefficient are fixed here, every path through this method pays the base amount.
    /// </summary>
    public void OnButtonClick(int index)
    {
        if (Common_Expand.isTimeLock("OnButtonClick_SpinReward",1f))
        {
            return;
        }
        bool isDouble = false;
        int Coefficient = 1;
        switch (index)
        {
            case 0:                             //Claim
                SDKManager.GetInstance().ShowAds_Interstitial_Immedicately(null);
                break;
            case 1:                             //Ads
                // Whichever AdsCallBack runs first, from the video callback or from the delayed
                // fallback, sets isAdsCalled, so the other one returns. The early return leaves
                // MoveOut and the payout to AdsCallBack.
                GameData.isAdsCalled = false;
                SDKManager.GetInstance().ShowAds_Video(()=> { AdsCallBack(true); });
                Common_Expand.delayCall(this, () => { AdsCallBack(false); }, SDKInfo.Inst._AdsInfos.AdsFailRewardDelayTime);
                return;
            case 2:                             //BuySale
                // The purchase is started, but the screen closes right away rather than waiting
                // for the result.
                SDKManager.GetInstance().BuyByProductId(SDKInfo.Inst.product_coins[pIdIndex], OnFinishBuy);
                break;
            case 3:                             //BuyQuit
                break;
            default:
                break;
        }
        MoveOut();
        
        switch (_reward)
        {
            case SpinReward.GoldX20:
                CreateGameLevel.Instance.CreateFlyCoins(isDouble,CommonUIManager.Instance.transform,  ImageRewards.transform.position, default, 20);
                break;
            case SpinReward.GoldX40:
                CreateGameLevel.Instance.CreateFlyCoins(isDouble, CommonUIManager.Instance.transform, ImageRewards.transform.position, default, 40);
                break;
            case SpinReward.GoldX80:
                CreateGameLevel.Instance.CreateFlyCoins(isDouble, CommonUIManager.Instance.transform, ImageRewards.transform.position, default, 80);
                break;
            case SpinReward.GoldX160:
                CreateGameLevel.Instance.CreateFlyCoins(isDouble, CommonUIManager.Instance.transform, ImageRewards.transform.position, default, 160);
                break;
            case SpinReward.HintX1:
                GameData.FreeHintTimes += Coefficient;
                break;
            case SpinReward.HintX2:
                GameData.FreeHintTimes += (2 * Coefficient);
                break;
            case SpinReward.Sale:
                break;
            case SpinReward.Gold_Dic:
                CreateGameLevel.Instance.CreateFlyCoins(isDouble, CommonUIManager.Instance.transform, ImageRewards.transform.position,default, GameData.Dic_CurrentGiftGold);
                break;
            default:
                break;
        }
        // A wheel reward uses up the spin; a gift instead adds its count to the opened-gift total.
        if (!isDicGift)
        {
            CreateGameLevel.Instance.spinUsed();
        }
        else
        {
            GameData.Dic_GiftOpenCount+= GameData.Dic_CurrentGiftCount;
        }
    }
    void AdsCallBack(bool isReward)
    {
        // Only the first call after OnButtonClick clears the flag does anything.
        if (GameData.isAdsCalled)
        {
            return;
        }
        Debug.Log("adsCallBack @" + Time.time);
        GameData.isAdsCalled = true;        
        
        MoveOut();

        switch (_reward)
        {
            case SpinReward.GoldX20:
                // isReward takes the place of the isDouble flag that OnButtonClick passes as
                // false.
                CreateGameLevel.Instance.CreateFlyCoins(isReward, CommonUIManager.Instance.transform, ImageRewards.transform.position, default, 20);
                break;
            case SpinReward.GoldX40:
                CreateGameLevel.Instance.CreateFlyCoins(isReward, CommonUIManager.Instance.transform, ImageRewards.transform.position, default, 40);
                break;
            case SpinReward.GoldX80:
                CreateGameLevel.Instance.CreateFlyCoins(isReward, CommonUIManager.Instance.transform, ImageRewards.transform.position, default, 80);
                break;
            case SpinReward.GoldX160:
                CreateGameLevel.Instance.CreateFlyCoins(isReward, CommonUIManager.Instance.transform, ImageRewards.transform.position, default, 160);
                break;
            case SpinReward.HintX1:
                // Hint payouts scale by 1 + BoolToInt(isReward), while OnButtonClick uses a fixed
                // Coefficient of 1.
                GameData.FreeHintTimes += (1 + Common_Expand.BoolToInt(isReward));
                break;
            case SpinReward.HintX2:
                GameData.FreeHintTimes += (2 * (1 + Common_Expand.BoolToInt(isReward)));
                break;
            case SpinReward.Sale:
                break;
            case SpinReward.Gold_Dic:
                CreateGameLevel.Instance.CreateFlyCoins(isReward, CommonUIManager.Instance.transform, ImageRewards.transform.position,default, GameData.Dic_CurrentGiftGold);
                break;
            default:
                break;
        }
        if (!isDicGift)
        {
            CreateGameLevel.Instance.spinUsed();
        }
        else
        {
            GameData.Dic_GiftOpenCount += GameData.Dic_CurrentGiftCount;
        }
    }
}
