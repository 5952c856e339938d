/*
 * Holds the game's tunable settings in one component on a prefab loaded from Resources, reached
 * through the lazily filled Inst property. Nested serializable classes group ad IDs and timing,
 * dictionary gift data, spin values and test switches so they appear as sections in the inspector.
 * The ad managers read their placement IDs and delays from _AdsInfos.
 */
using System;
using UnityEngine;

public class SDKInfo : MonoBehaviour
{
    private static SDKInfo _inst;
    public static SDKInfo Inst
    {
        get
        {
            // The component is read straight from the loaded prefab asset without instantiating
            // it, so values come from the asset. A missing prefab throws instead of returning
            // null.
            if (_inst == null)
            {
                GameObject go = Resources.Load<GameObject>("SDKInfo");
                if (go == null)
                    throw new UnityException("no SDKInfo pfb");
                _inst = go.GetComponent<SDKInfo>();
            }
            return _inst;
        }
    }

    public string APPURL = "https://play.google.com/store/apps/details?id=com.example.wordgame";
    /// <summary>
    /// Because this field is static, Unity does not serialize it with the prefab, and it keeps its
    /// value from code.
    /// </summary>
    public static string CONTACTURL = "https://studio.example/contact";
    public string ShareContent = "Amazing word game!Let's play together!";

    public string[] product_coins;

    public int FiveLevelCD = 20;
    public int FiveLevelCoinRewordCD = 20;
    public int FiveLevelAdsAddCD = 10;
    public int HintTimesAdsShow = 5;
    public int StartGold = 100;

    public int Evaluate_A = 3;
    public int Evaluate_A_Gold = 5;
    public int Evaluate_B = 4;
    public int Evaluate_B_Gold = 10;
    public int Notify_Delay = 1;
    public int Notify_TimeIn24Hour = 12;
    public float FirstDoubleGoldDays = 2;
    public float SecondDoubleGoldDays = 5;
    public float ThirdDoubleGoldDays = 7;

    /// <summary>
    /// FBAdsManager and SDKManager read placement IDs, PlayTimes, TimeDelay, ShopVideoDelay and
    /// IsRewardImmediate from here.
    /// </summary>
    public AdsInfos _AdsInfos = new AdsInfos();
    public Dic_Info _DicInfos = new Dic_Info();
    public SpinRate _spinRate = new SpinRate();
    public int GoldX2StartChapter;
    public int GoldX3StartChapter;
    public int spinShowFailTimes = 5;
    public int spinDelayTimeInMinute = 5;
    public int spinStartChapter = 4;

    public TestInfo _testInfo = new TestInfo();
    public DoubleAdsState _doubleAdsState;
}

[Serializable]
public class AdsInfos
{
    public float AdsFailRewardDelayTime;
    public int StartChapter;

   //广告id
    public string Admob_AppID = "YOUR_ADMOB_APP_ID";

    public string BannerID_FB = "YOUR_FB_BANNER_PLACEMENT_ID";
    public string InterstitialID_FB = "YOUR_FB_INTERSTITIAL_PLACEMENT_ID";
    public string VideoID_FB = "YOUR_FB_REWARDED_VIDEO_PLACEMENT_ID";

    public string BannerID_Admob = "YOUR_ADMOB_BANNER_ID";
    public string VideoID_Admob = "YOUR_ADMOB_REWARDED_VIDEO_ID";
    public string InterstitialID_Admob= "YOUR_ADMOB_INTERSTITIAL_ID";

    public int GoldAdsStartChapter = 2;
    public int GoldAdsDelay = 3;
    public int GoldAdsRewards = 50;
    /// <summary>
    /// When true, SDKManager.ShowAds_Video runs the reward before trying any network, whether or
    /// not an ad is available.
    /// </summary>
    public bool IsRewardImmediate = true;
    public bool IsGoldAdsDoubleValid = true;
    public int PlayTimes = 1;
    /// <summary>
    /// SDKManager multiplies this by 60 before passing it to the interstitial time lock, so the
    /// default 5 becomes 300. ShopVideoDelay is instead multiplied by 6 in IsVideoLock.
    /// </summary>
    public float TimeDelay = 5f;
    public float ShopVideoDelay = 5f;
    public int StartSection = 1;
    public int StartLevel = 2;
}

[Serializable]
public class TestInfo
{
    public bool isTestMod;
    public bool clearData;
    public int TestChapter;
    public int TestSection;
    public int TestLevel;
}

public static class Java_Method
{
    /// <summary>
    /// Method names on the current Android activity, invoked through SDKManager.call. Pay receives
    /// a product ID, and Share receives the text, the folder and the file name.
    /// </summary>
    public static readonly string Share = "shareImg";
    public static readonly string Pay = "pay";
}

[Serializable]
public class SpinRate
{
    public int HintX2 = 10;
    public int GoldX160 = 10;
    public int HintX1 = 10;
    public int GoldX20 = 10;

    public int Sale = 10;
    public int GoldX40 = 10;
    public int Empty = 10;
    public int GoldX80 = 10;
}

[Serializable]
public class Dic_Info
{
    //从本版本开始，作为默认版本号
    public string StartAppVersion;//后面每次更新就要 增加了
    public bool IsOrderedByLetter;
    //这个表示上一个版本的礼物设定比现在这个版本要多
    public bool IsReduceGiftOfOldVersion;
    public int[] GiftWordsList;    
    public int[] GiftGoldsList;
}
