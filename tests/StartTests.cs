/*
 * Checks the first start of GamePlayScene on shipped data, the restoring of saved coins and
 * progress, and LoadTest's asynchronous load of the common canvas, with each test expecting no
 * errors.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// Jobs 1 and 28: the start on shipped data, and the async prefab loading.
public class StartTests : GameTest
{
    /// <summary>
    /// Tests compare this label as a string, so numbers are checked through ToString.
    /// </summary>
    string CoinText() { return Player.Find("CommonCanvas(Clone)/coinBoxBtt/coinText").GetComponent<Text>().text; }

    [Fact]
    public void FirstStartLoadsTheChaptersAndShowsTheStartScreenWithTheStartingCoins()
    {
        Player.Load("GamePlayScene");
        AudioSource music = Player.Find("SndMgr/_bgm").GetComponent<AudioSource>();
        Assert.True(music.isPlaying);
        Assert.Equal("bgm_map_loop", music.clip.name);
        // Chapter data is checked only after a one-second wait, not straight after Load.
        Player.Wait(1);
        Assert.Equal(new[] { "Newcomer", "Orchard" }, GameData.Instance.runtimeChapters.Select(c => c.chapter.ChapterName));
        // Every section of every chapter must hold exactly three levels.
        Assert.All(GameData.Instance.runtimeChapters, c => Assert.All(c.sections, s => Assert.Equal(3, s.lvs.Count)));
        Assert.True(Player.Find("StartCanvas(Clone)").activeInHierarchy);
        Assert.Equal(SDKInfo.Inst.StartGold.ToString(), CoinText());
        // One assert covers all three indices: with non-negative indices, a sum of 0 means each is
        // 0.
        Assert.Equal(0, GameData.Instance.ChapterIndex + GameData.Instance.SectionIndex + GameData.Instance.LevelIndex);
        Assert.Empty(Errors);
    }

    [Fact]
    public void SavedCoinsAndProgressAreRestored()
    {
        // Set before Start, so the restored coin label shows 345.
        PlayerPrefs.SetInt("Coin", 345);
        Start(1, 0, 2);
        Player.Wait(1);
        Assert.Equal("345", CoinText());
        Assert.Equal(new[] { 1, 0, 2 }, new[] { GameData.Instance.ChapterIndex, GameData.Instance.SectionIndex, GameData.Instance.LevelIndex });
        // Section 0 of chapter 1 is named Apple.
        Assert.Equal("Apple", GameData.Instance.SectionName);
        Assert.Empty(Errors);
    }

    [Fact]
    public void LoadTestInstantiatesTheCommonCanvasAsynchronously()
    {
        Player.Load("GamePlayScene");
        Player.Run("add EventSystem LoadTest");
        Player.Run("set EventSystem LoadTest debug true");
        Player.Wait(0.2f);
        // Two roots are expected: the canvas the normal start creates, plus the one LoadTest
        // loads.
        Assert.Equal(2, UnityEngine.Scene.s_Roots.Count(r => r.name == "CommonCanvas(Clone)"));
        Assert.Empty(Errors);
    }
}
