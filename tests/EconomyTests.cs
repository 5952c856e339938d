/*
 * Drives the game through the host's Player to check its coin economy: coin packs, double-coin
 * packs and their timer, remove ads, after-level video rewards, the spin wheel and the daily
 * reward. Each test starts from GameTest's blank run and sets progress through Begin or PlayLevel.
 * It then clicks by scene path and asserts coins, PlayerPrefs keys and which objects are active,
 * ending with no logged error. Purchases take effect only through StoreReply, which stands in for
 * the store's callback, so a test can check that a click alone grants nothing.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// Jobs 11 and 19-22: after-level ad rewards, coin shop, remove ads, spin wheel, daily reward.
public class EconomyTests : GameTest
{
    /// <summary>
    /// Path prefixes of the coin shop's pack list, the daily-reward panel and the play screen;
    /// "(Clone)" is the name Unity gives a spawned prefab instance.
    /// </summary>
    const string Shop = "CoinShopCanvas(Clone)/Scaler/Scroll/Content/";
    const string Daily = "DailyRewardCanvas(Clone)/Scaler/";
    const string Play = "PlayCanvas(Clone)/";

    // What the phone's store sends when a purchase is paid (UnitySendMessage("SDKManager", "Message", id)).
    static void StoreReply(string productId) { SDKManager.GetInstance().gameObject.SendMessage("Message", productId); }

    /// <summary>
    /// Writes the last claim date under the same year, month and day keys that GameTest.Start sets
    /// when dailyDone is true, plus the run of days that a claim raises by one (3 becomes 4 in
    /// DailyRewardPaysOnceADayAndCountsTheDays).
    /// </summary>
    static void SaveDailyDate(DateTime date, int runningDays)
    {
        PlayerPrefs.SetInt("year", date.Year);
        PlayerPrefs.SetInt("month", date.Month);
        PlayerPrefs.SetInt("day", date.Day);
        PlayerPrefs.SetInt("runningDays", runningDays);
    }

    // The start screen with this progress, a frame on.
    void Begin(int chapter = 0, int section = 0, int level = 0, bool dailyDone = true)
    {
        Start(chapter, section, level, dailyDone);
        Player.Wait(1);
    }

    /// <summary>
    /// Opens the given 0-based level from the start screen's play button and waits three seconds
    /// before any swipe.
    /// </summary>
    void PlayLevel(int chapter, int section, int level)
    {
        Begin(chapter, section, level);
        Player.Click("StartCanvas(Clone)/PlayButton/PlayButton");
        Player.Wait(3);
    }

    // Swipes the wheel letters at these places.
    void Word(params int[] letters)
    {
        Player.Swipe(letters.Select(i => Play + "ShuffleCenterPostion/Picture(Clone)[" + i + "]").ToArray());
    }

    /// <summary>
    /// Opens the coin shop through the coin box on the common canvas and waits a second before its
    /// buttons are clicked.
    /// </summary>
    void OpenShop()
    {
        Player.Click("CommonCanvas(Clone)/coinBoxBtt/btt");
        Player.Wait(1);
    }

    [Fact]
    public void CoinPackGrantsNothingWithoutTheStoreReplyAndItsCoinsWithIt()
    {
        Begin();
        OpenShop();
        // Clicking the pack alone must leave the start balance of 100 and ads on; only the store
        // reply below pays.
        Player.Click(Shop + "CoinPacks/Pack1/btt");
        Player.Wait(2);
        Assert.Equal(100, Coins);
        Assert.False(GameData.Instance.isAdsRemove);

        // The coins_1200 reply adds 1200 to the 100 (1300), turns ads off as well, and the coin
        // box label must show the new total.
        StoreReply("coins_1200");
        Assert.Equal(1300, Coins);
        Assert.True(GameData.Instance.isAdsRemove);
        Assert.Equal("1300", Player.Find("CommonCanvas(Clone)/coinBoxBtt/coinText").GetComponent<Text>().text);

        Player.Click("CoinShopCanvas(Clone)/Scaler/CloseButton");
        Player.Wait(1);
        Assert.False(CoinShop.Instance.gameObject.activeSelf);
        Assert.Empty(Errors);
    }

    [Fact]
    public void DoublePacksAreLockedBeforeTheirChapterAndABoughtOneStartsDoubleCoins()
    {
        Begin();
        OpenShop();
        // At chapter index 0 the double packs show their lock part; Begin(chapter: 1) reloads the
        // scene one chapter on, where the first pack can be bought.
        Assert.False(Active(Shop + "DoublePacks/ActivePart"));
        Assert.True(Active(Shop + "DoublePacks/LockPart"));

        Begin(chapter: 1);
        OpenShop();
        Player.Click(Shop + "DoublePacks/ActivePart/Double0/Image_Button");
        // The click alone does not start double coins; the store reply sets the flag, records pack
        // 0 as bought (1) and disables its button.
        Assert.False(GameData.isGoldDouble);
        StoreReply("gold_double_1");
        Assert.True(GameData.isGoldDouble);
        Assert.Equal(1, GameData.IsGoldDoublePurchased(0));
        Assert.False(Player.Find(Shop + "DoublePacks/ActivePart/Double0/Image_Button").GetComponent<Button>().enabled);
        Assert.Empty(Errors);
    }

    [Fact]
    public void DoubleCoinTimerRunsOnAfterTheCoinBoxIsHiddenAndShownAndHidesWhenItEnds()
    {
        // A double-coin period of 86400 seconds (one day) starting now makes the coin box show its
        // coinAdvance marker at start.
        PlayerPrefs.SetString("CoinRewardStartTime", GameData.GetTimeStamp());
        PlayerPrefs.SetInt("CoinRewardTotalSeconds", 86400);
        Begin();
        const string Box = "CommonCanvas(Clone)/coinBoxBtt";
        Assert.True(Active(Box + "/coinAdvance"));
        // Hiding and showing the coin box must not end the timer; setting the stored total to 0
        // then makes it expire, and a second later the marker must be gone.
        Player.Send(Box, "Show", "false");
        Player.Send(Box, "Show", "true");
        PlayerPrefs.SetInt("CoinRewardTotalSeconds", 0); // the double time runs out
        Player.Wait(1);
        Assert.False(Active(Box + "/coinAdvance"));
        Assert.Empty(Errors);
    }

    [Fact]
    public void RemoveAdsOnlyByTheStoreReplyThenItsButtonsHideAndShufflesShowNoInterstitial()
    {
        Begin();
        OpenShop();
        // Neither the shop's nor the start screen's remove-ads button changes anything before the
        // store reply, and the start screen's button must still be shown.
        Player.Click(Shop + "RemoveAds/bttRoot");
        Player.Click("CoinShopCanvas(Clone)/Scaler/CloseButton");
        Player.Click("StartCanvas(Clone)/RemoveAdsButton/bttRoot");
        Player.Wait(1);
        Assert.False(GameData.Instance.isAdsRemove);
        Assert.True(Active("StartCanvas(Clone)/RemoveAdsButton/bttRoot"));

        // The remove_ads reply sets the flag, stores DeleteAds = 1 and hides both remove-ads
        // buttons; three shuffles in a level must then log no interstitial impression.
        StoreReply("remove_ads");
        Assert.True(GameData.Instance.isAdsRemove);
        Assert.Equal(1, PlayerPrefs.GetInt("DeleteAds"));
        Player.Wait(1);
        Assert.False(Active("StartCanvas(Clone)/RemoveAdsButton/bttRoot"));
        OpenShop();
        Assert.False(Active(Shop + "RemoveAds/bttRoot"));
        Player.Click("CoinShopCanvas(Clone)/Scaler/CloseButton");
        Player.Click("StartCanvas(Clone)/PlayButton/PlayButton");
        Player.Wait(3);
        Logs.Clear();
        for (int i = 0; i < 3; i++) { Player.Click(Play + "bottomBorder/ShuffleButtonBackGround"); Player.Wait(1); }
        Assert.DoesNotContain("Interstitial ad logged impression.", Logs);
        Assert.Empty(Errors);
    }

    [Fact]
    public void AfterLevelVideoDoublesTheSectionCoins()
    {
        // These four swipes of wheel positions are expected to finish the level, and the
        // ten-second wait lets the video button appear.
        PlayLevel(1, 0, 2);
        Word(2, 3, 4, 1, 0);
        Word(1, 4, 2, 3);
        Word(2, 4, 1, 3);
        Word(1, 0, 3, 4, 2);
        Player.Wait(10);
        Assert.True(Active(Play + "AdsButton"));
        Player.Click(Play + "AdsButton");
        Player.Wait(6);
        // Start balance 100 plus the section's 25 coins paid twice by the video: 150.
        Assert.Equal(100 + 2 * 25, Coins);
        Assert.Empty(Errors);
    }

    [Fact]
    public void GoldAdsButtonPaysGoldAdsRewards()
    {
        PlayLevel(1, 0, 0);
        Word(2, 1, 4, 0, 3);
        Word(0, 2, 1);
        Word(2, 1, 3);
        Word(0, 3, 2, 1);
        Player.Wait(10);
        Player.Click(Play + "GoldAdsButton");
        Player.Wait(3);
        // The expected gain is read from SDKInfo's ad settings, so the test follows any change of
        // GoldAdsRewards.
        Assert.Equal(100 + SDKInfo.Inst._AdsInfos.GoldAdsRewards, Coins);
        Assert.Empty(Errors);
    }

    // Five wrong words in a late enough chapter show the spin button; the wheel is opened from it.
    void OpenSpinWheel()
    {
        PlayLevel(1, 0, 0);
        // Each two-letter swipe of positions 0 and 1 is a wrong word; spinShowFailTimes of them
        // make the spin button appear.
        for (int i = 0; i < SDKInfo.Inst.spinShowFailTimes; i++) Word(0, 1);
        Player.Click(Play + "SpinButton");
        Player.Wait(1);
    }

    [Fact]
    public void FreeSpinGrantsItsRewardAndStartsTheCoolDown()
    {
        OpenSpinWheel();
        // Seeding Unity's random generator just before the click fixes where the wheel stops;
        // another seed, or a random call in between, may land elsewhere.
        UnityEngine.Random.InitState(0); // the wheel stops on GoldX40
        Player.Click("SpinCanvas(Clone)/Spin/StartButton");
        // The cool-down starts at the click, before the wheel stops: the ready flag is cleared and
        // lastSpinTime stored at once. The Gold x40 reward then gives 100 + 40 = 140 and hides the
        // spin button.
        Assert.False(GameData.isReadyToSpin);
        Assert.True(PlayerPrefs.HasKey("lastSpinTime"));
        Player.Wait(9);
        Assert.Equal("Gold x40", Player.Find("SpinRewardCanvas(Clone)/Rewards/Bar/Text").GetComponent<Text>().text);
        Player.Click("SpinRewardCanvas(Clone)/Rewards/ClaimButton");
        Player.Wait(3);
        Assert.Equal(140, Coins);
        Assert.False(Active(Play + "SpinButton"));
        Assert.Empty(Errors);
    }

    [Fact]
    public void SpinHintRewardIsDoubledByVideo()
    {
        OpenSpinWheel();
        UnityEngine.Random.InitState(3); // the wheel stops on HintX1
        Player.Click("SpinCanvas(Clone)/Spin/StartButton");
        Player.Wait(9);
        Player.Click("SpinRewardCanvas(Clone)/Rewards/AdsButton");
        Player.Wait(1);
        // Seed 3 lands on one hint, and watching the video doubles it to two free hints.
        Assert.Equal(2, GameData.FreeHintTimes);
        Assert.Empty(Errors);
    }

    [Fact]
    public void DuringTheCoolDownTheWheelTurnsOnlyAfterAnInterstitial()
    {
        // A cleared ready flag and a spin time of now put the wheel in its cool-down, so the start
        // button shows the ad sprite.
        PlayerPrefs.SetInt("isReadyToSpin", 0);
        PlayerPrefs.SetString("lastSpinTime", GameData.GetTimeStamp());
        OpenSpinWheel();
        Assert.Equal("spin_ads_rotate", Player.Find("SpinCanvas(Clone)/Spin/StartButton").GetComponent<Image>().sprite.name);
        Player.Click("SpinCanvas(Clone)/Spin/StartButton");
        // The click shows an interstitial at once but no reward screen; the result only comes
        // after the ads' fail-reward delay plus the nine seconds a spin takes.
        Assert.Contains("Interstitial ad logged impression.", Logs);
        Assert.Null(Player.Find("SpinRewardCanvas(Clone)"));
        Player.Wait(SDKInfo.Inst._AdsInfos.AdsFailRewardDelayTime + 9);
        Assert.NotNull(Player.Find("SpinRewardCanvas(Clone)"));
        Assert.Empty(Errors);
    }

    [Fact]
    public void DailyRewardPaysOnceADayAndCountsTheDays()
    {
        // A claim yesterday with a three-day run makes today's panel show +50: claiming gives 100
        // + 50 = 150, the run becomes 4 and today is stored (only the day of month is compared).
        SaveDailyDate(DateTime.Today.AddDays(-1), 3);
        Begin(dailyDone: false);
        Assert.Equal("+50", Player.Find(Daily + "CoinText").GetComponent<Text>().text);
        Player.Click(Daily + "ClaimButton");
        Player.Wait(3);
        Assert.Equal(150, Coins);
        Assert.Equal(4, PlayerPrefs.GetInt("runningDays"));
        Assert.Equal(DateTime.Today.Day, PlayerPrefs.GetInt("day"));
        Assert.False(DailyReward.Instance.gameObject.activeSelf);

        // Reloading the scene on the same day must neither show the panel again nor pay twice.
        Player.Load("GamePlayScene");
        Player.Wait(1);
        Assert.False(DailyReward.Instance.gameObject.activeSelf);
        Assert.Equal(150, Coins);
        Assert.Empty(Errors);
    }

    [Fact]
    public void DailyRewardVideoDoublesTheCoinsOnce()
    {
        // With no stored date the panel opens on the first day: the video pays that day's 20 coins
        // twice (100 + 40 = 140) and starts the run at 1.
        Begin(dailyDone: false);
        Player.Click(Daily + "AdsButton");
        Player.Wait(5);
        Assert.Equal(100 + 2 * 20, Coins);
        Assert.Equal(1, PlayerPrefs.GetInt("runningDays"));
        Assert.Empty(Errors);
    }
}
