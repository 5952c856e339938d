using System;
using UnityEngine;
using Xunit;

// Jobs 11 and 19-22: coin shop, remove ads, after-level rewards, spin wheel, daily reward.
public class EconomyTests : GameTest
{
    const string Shop = "CoinShopCanvas(Clone)/Scaler/Scroll/Content/";
    const string Daily = "DailyRewardCanvas(Clone)/Scaler/";

    static int Coins { get { return PlayerPrefs.GetInt("Coin", SDKInfo.Inst.StartGold); } }

    // What the phone's store sends when a purchase is paid (UnitySendMessage("SDKManager", "Message", id)).
    static void StoreReply(string productId) { SDKManager.GetInstance().gameObject.SendMessage("Message", productId); }

    void Start(int chapter = 0, bool dailyDone = true)
    {
        PlayerPrefs.SetInt("SolvedChapterIndex", chapter);
        if (dailyDone) SaveDailyDate(DateTime.Today, 0);
        Player.Load("GamePlayScene");
        Player.Wait(1);
    }

    static void SaveDailyDate(DateTime date, int runningDays)
    {
        PlayerPrefs.SetInt("year", date.Year);
        PlayerPrefs.SetInt("month", date.Month);
        PlayerPrefs.SetInt("day", date.Day);
        PlayerPrefs.SetInt("runningDays", runningDays);
    }

    void OpenShop()
    {
        Player.Click("CommonCanvas(Clone)/coinBoxBtt/btt");
        Player.Wait(1);
    }

    [Fact]
    public void CoinPackGrantsNothingWithoutTheStoreReplyAndItsCoinsWithIt()
    {
        Start();
        OpenShop();
        Player.Click(Shop + "CoinPacks/Pack1/btt");
        Player.Wait(2);
        Assert.Equal(100, Coins);
        Assert.False(GameData.Instance.isAdsRemove);

        StoreReply("coins_1200");
        Assert.Equal(1300, Coins);
        Assert.True(GameData.Instance.isAdsRemove);
        Assert.Equal("1300", Player.Find("CommonCanvas(Clone)/coinBoxBtt/coinText").GetComponent<UnityEngine.UI.Text>().text);

        Player.Click("CoinShopCanvas(Clone)/Scaler/CloseButton");
        Player.Wait(1);
        Assert.False(CoinShop.Instance.gameObject.activeSelf);
        Assert.Empty(Errors);
    }

    [Fact]
    public void DoublePacksAreLockedBeforeTheirChapterAndABoughtOneStartsDoubleCoins()
    {
        Start();
        OpenShop();
        Assert.False(Player.Find(Shop + "DoublePacks/ActivePart").activeSelf);
        Assert.True(Player.Find(Shop + "DoublePacks/LockPart").activeSelf);

        Start(chapter: 1);
        OpenShop();
        Player.Click(Shop + "DoublePacks/ActivePart/Double0/Image_Button");
        Assert.False(GameData.isGoldDouble);
        StoreReply("gold_double_1");
        Assert.True(GameData.isGoldDouble);
        Assert.Equal(1, GameData.IsGoldDoublePurchased(0));
        Assert.False(Player.Find(Shop + "DoublePacks/ActivePart/Double0/Image_Button").GetComponent<UnityEngine.UI.Button>().enabled);
        Assert.Empty(Errors);
    }

    [Fact]
    public void RemoveAdsOnlyByTheStoreReplyThenNoInterstitialShows()
    {
        Start();
        Player.Click("StartCanvas(Clone)/RemoveAdsButton/bttRoot");
        Player.Wait(1);
        Assert.False(GameData.Instance.isAdsRemove);
        SDKManager.GetInstance().ShowAds_Interstitial_Immedicately();
        Assert.Contains(Logs, l => l.StartsWith("Interstitial ad logged impression"));

        StoreReply("remove_ads");
        Player.Wait(1);
        Assert.True(GameData.Instance.isAdsRemove);
        Assert.Equal(1, PlayerPrefs.GetInt("DeleteAds"));
        Assert.False(Player.Find("StartCanvas(Clone)/RemoveAdsButton/bttRoot").activeSelf);
        Logs.Clear();
        Player.Wait(1);
        SDKManager.GetInstance().ShowAds_Interstitial_Immedicately();
        Assert.DoesNotContain(Logs, l => l.Contains("Interstitial ad logged impression"));

        OpenShop();
        Assert.False(Player.Find(Shop + "RemoveAds/bttRoot").activeSelf);
        Assert.Empty(Errors);
    }

    [Fact]
    public void DailyRewardPaysOnceADayAndCountsTheDays()
    {
        SaveDailyDate(DateTime.Today.AddDays(-1), 3);
        Start(dailyDone: false);
        Assert.Equal("+50", Player.Find(Daily + "CoinText").GetComponent<UnityEngine.UI.Text>().text);
        Player.Click(Daily + "ClaimButton");
        Player.Wait(3);
        Assert.Equal(150, Coins);
        Assert.Equal(4, PlayerPrefs.GetInt("runningDays"));
        Assert.Equal(DateTime.Today.Day, PlayerPrefs.GetInt("day"));
        Assert.False(DailyReward.Instance.gameObject.activeSelf);

        Player.Load("GamePlayScene");
        Player.Wait(1);
        Assert.False(DailyReward.Instance.gameObject.activeSelf);
        Assert.Equal(150, Coins);
        Assert.Empty(Errors);
    }

    [Fact]
    public void DailyRewardVideoDoublesTheCoinsOnce()
    {
        Start(dailyDone: false);
        Player.Click(Daily + "AdsButton");
        Player.Wait(5);
        Assert.Equal(100 + 2 * 20, Coins);
        Assert.Equal(1, PlayerPrefs.GetInt("runningDays"));
        Assert.Empty(Errors);
    }
}
