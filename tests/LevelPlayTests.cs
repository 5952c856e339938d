/*
 * Plays levels from the start screen and checks the grid, the letter wheel, the result of each
 * swipe and what PlayerPrefs keep. Play seeds progress through Start with zero-based chapter,
 * section and level, then presses Play. Solve swipes words that must all be Correct and then waits
 * for the win screen. Per-level keys begin with the three indexes as digits: chapter 0, section 0,
 * level 1 gives "001H", "001V", "001State", "001Extra" and "001Hint". Cell reads the Square at a
 * grid index of CreateGameLevel.Instance.map, which is counted row by row.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

// Jobs 2-9: level play from the start screen's Play button, words swiped on the wheel letters.
public class LevelPlayTests : GameTest
{
    const string Canvas = "PlayCanvas(Clone)";
    /// <summary>
    /// The Picture children under this object are the wheel letters, and each one's ImageName is
    /// its letter.
    /// </summary>
    const string Wheel = Canvas + "/ShuffleCenterPostion";

    // Progress at chapter/section/level (0-based), then Play.
    void Play(int chapter, int section, int level, bool guidesDone = true)
    {
        // Passing guidesDone as false leaves the tutorial guides to appear, as the tutorial tests
        // need.
        Start(chapter, section, level, true, guidesDone);
        Player.Click("StartCanvas(Clone)/PlayButton/PlayButton");
        Player.Wait(2);
    }

    // Solves the level's words, then waits for its win screen's Next (or Claim) button.
    void Solve(params string[] words)
    {
        // Each word must return Correct, so a wrong word list fails here rather than at the wait.
        foreach (string w in words) Assert.Equal(SelectedResult.Correct, Swipe(w));
        GameObject next = Player.Find(Canvas + "/NextButton");
        // Polls one frame at a time, for at most 600 frames, until Next shows. If it never shows,
        // the loop just ends and later asserts fail.
        for (int i = 0; i < 600 && !next.activeInHierarchy; i++) Player.Frame();
        Player.Wait(1);
    }

    Square Cell(int index) { return CreateGameLevel.Instance.map[index].GetComponent<Square>(); }
    /// <summary>
    /// Flattens every PlayerPrefs value to a string, so two snapshots can be compared with
    /// Assert.Equal.
    /// </summary>
    Dictionary<string, string> Prefs() { return PlayerPrefs.All.ToDictionary(kv => kv.Key, kv => kv.Value.ToString()); }

    [Fact]
    public void PlayOpensTheCurrentLevelWithASquarePerCellAndALetterPerWheelLetter()
    {
        Play(0, 1, 1);
        Assert.True(Player.Find(Canvas).activeInHierarchy);
        // Level (0,1,1) has 25 squares, a 5x5 grid. Sorting the wheel letters makes the check
        // ignore where they sit on the wheel.
        Assert.Equal(25, Player.Find(Canvas + "/CrosswordAreaImage/AreaImage").GetComponentsInChildren<Square>().Length);
        Assert.Equal("ABDER", string.Concat(Player.Find(Wheel).GetComponentsInChildren<Picture>().Select(p => p.ImageName).OrderBy(s => s)));
        Assert.Empty(Errors);
    }

    [Fact]
    public void ACorrectWordIsSavedAndFillsItsCells()
    {
        Play(0, 0, 1);
        Assert.Equal(SelectedResult.Correct, Swipe("EAT"));
        // EAT fills cells 1, 4 and 7, the middle column of the 3-wide grid, and stores "1" under
        // "001V". TEA later stores "0" under "001H".
        Assert.Equal("1", PlayerPrefs.GetString("001V"));
        Assert.Equal(new[] { "E", "A", "T" }, new[] { 1, 4, 7 }.Select(i => Cell(i).word));
        // Solved words are appended to one string, each after a pipe.
        Assert.Contains("|EAT", PlayerPrefs.GetString("Dic_SolvedWordsInDic"));
        Assert.Equal(SelectedResult.Correct, Swipe("TEA"));
        Assert.Equal("0", PlayerPrefs.GetString("001H"));
        Assert.Empty(Errors);
    }

    [Fact]
    public void AWrongWordChangesNothingAndAWordFoundAgainIsARepeat()
    {
        Play(0, 0, 1);
        Swipe("TEA");
        Dictionary<string, string> before = Prefs();
        // ETA and TA give Error and a second TEA gives Repeat. None of them writes PlayerPrefs,
        // and cell 7 keeps "WordEmpty", the value an unfilled square holds.
        Assert.Equal(SelectedResult.Error, Swipe("ETA"));
        Assert.Equal(SelectedResult.Error, Swipe("TA"));
        Assert.Equal(SelectedResult.Repeat, Swipe("TEA"));
        Assert.Equal(before, Prefs());
        Assert.Equal("WordEmpty", Cell(7).word);
        Assert.Empty(Errors);
    }

    [Fact]
    public void AnExtraWordIsSavedAndCountedOnce()
    {
        Play(0, 0, 1);
        // ATE is not in the grid but is accepted as Extra. Finding it again is a Repeat, so the
        // count stays 1 both in PlayerPrefs and in GameData.
        Assert.Equal(SelectedResult.Extra, Swipe("ATE"));
        Assert.Equal(SelectedResult.Repeat, Swipe("ATE"));
        Assert.Equal("ATE", PlayerPrefs.GetString("001Extra"));
        Assert.Equal(1, PlayerPrefs.GetInt("ExtraWordCount"));
        Assert.Equal(1, GameData.Instance.ExtraWord.ExtraWordCount);
        Assert.Empty(Errors);
    }

    [Fact]
    public void FinishingALevelSavesItSolvedAndNextOpensTheNextLevel()
    {
        Play(0, 0, 1);
        Solve("TEA", "EAT");
        // Finishing level index 1 marks "001" solved and "002" not solved, and advances
        // SolvedLevelIndex to 2. The level name is counted from 1, so index 2 is "Level003".
        Assert.Equal("solved", PlayerPrefs.GetString("001State"));
        Assert.Equal("notSolved", PlayerPrefs.GetString("002State"));
        Assert.Equal(2, PlayerPrefs.GetInt("SolvedLevelIndex"));
        Assert.Equal("Level003", PlayerPrefs.GetString("SolvedLevelName"));
        Player.Click(Canvas + "/NextButton");
        Player.Wait(4);
        // The next level, index 2, has 4 wheel letters and 12 cells.
        Assert.Equal(2, CreateGameLevel.Instance.levelIndex);
        Assert.Equal("ACRT", string.Concat(Player.Find(Wheel).GetComponentsInChildren<Picture>().Select(p => p.ImageName).OrderBy(s => s)));
        Assert.Equal(12, CreateGameLevel.Instance.map.Count);
        Assert.Empty(Errors);
    }

    // The first chapter's first section: the section end once indexed chapter -1.
    [Fact]
    public void TheLastLevelOfASectionPaysItsCoinsAndReturnsToTheChapterPanel()
    {
        // Level 2 is the last of section 0, so Next reads Claim. It pays 25 coins, closes play for
        // the chapter panel and moves SolvedSectionIndex to 1.
        Play(0, 0, 2);
        Solve("CART", "CAR", "ARC", "TAR");
        Assert.Equal("Claim", Player.Find(Canvas + "/NextButton/Text").GetComponent<UnityEngine.UI.Text>().text);
        int coins = Coins;
        Player.Click(Canvas + "/NextButton");
        Player.Wait(6);
        Assert.Equal(coins + 25, Coins);
        Assert.False(Player.Find(Canvas).activeInHierarchy);
        Assert.True(ChapterUIPanel.Instance.gameObject.activeInHierarchy);
        Assert.Equal(1, PlayerPrefs.GetInt("SolvedSectionIndex"));
        Assert.Empty(Errors);
    }

    [Fact]
    public void TheLastSectionOfAChapterOpensTheChapterClearPanel()
    {
        // Level (0,1,2) ends chapter 0, so Next opens the clear panel named Newcomer and sets
        // SolvedChapterIndex to 1. Closing the panel resets isThemesClear.
        Play(0, 1, 2);
        Solve("LEMON", "ONE", "LONE", "MELON");
        Player.Click(Canvas + "/NextButton");
        Player.Wait(6);
        Assert.True(ThemeClearUIManager.Instance.gameObject.activeInHierarchy);
        Assert.Equal("Newcomer", Player.Find("ThemeClearCanvas(Clone)/Scaler/ThemeClearText").GetComponent<UnityEngine.UI.Text>().text);
        Assert.Equal(1, PlayerPrefs.GetInt("SolvedChapterIndex"));
        Player.Click("ThemeClearCanvas(Clone)/Scaler/CloseButton");
        Player.Wait(1);
        Assert.False(ThemeClearUIManager.Instance.isThemesClear);
        Assert.Empty(Errors);
    }

    [Fact]
    public void AHintCostsItsCoinsAndRevealsALetter()
    {
        Play(0, 0, 1);
        Player.Click(Canvas + "/bottomBorder/HintButtonBackGround");
        // Coins begin at StartGold, so one hint leaves StartGold minus hintCost. The revealed
        // cell's index is saved as text, and that square shows the level's Map letter.
        Assert.Equal(SDKInfo.Inst.StartGold - GameInitConfig.Instance.hintCost, Coins);
        int cell = int.Parse(PlayerPrefs.GetString("001Hint"));
        Assert.True(Cell(cell).isHint);
        Assert.Equal(CreateGameLevel.Instance.dataInfo.Map[cell], Cell(cell).word);
        Assert.Empty(Errors);
    }

    [Fact]
    public void WithTooFewCoinsTheHintOpensTheCoinShop()
    {
        // Seeds coins one short of the hint cost before the game starts. The hint then opens the
        // shop, spends nothing and saves an empty hint key.
        PlayerPrefs.SetInt("Coin", GameInitConfig.Instance.hintCost - 1);
        Play(0, 0, 1);
        Player.Click(Canvas + "/bottomBorder/HintButtonBackGround");
        Player.Wait(1);
        Assert.True(CoinShop.Instance.gameObject.activeSelf);
        Assert.Equal(GameInitConfig.Instance.hintCost - 1, Coins);
        Assert.Equal("", PlayerPrefs.GetString("001Hint"));
        Assert.Empty(Errors);
    }

    [Fact]
    public void ShuffleMovesTheLettersAndEveryThirdClickShowsAnInterstitial()
    {
        Play(0, 1, 1);
        Transform[] letters = Player.Find(Wheel).GetComponentsInChildren<Picture>().Select(p => p.transform).ToArray();
        // Letter positions are joined into one string per layout. Over three shuffles the set only
        // needs a second distinct layout, since one shuffle may repeat an order.
        string Places() => string.Join(";", letters.Select(t => t.position.ToString()));
        var seen = new HashSet<string> { Places() };
        // Ads are counted as log lines that contain the marker string, and only the third click
        // adds one.
        int ads = Logs.Count(l => l.Contains("插页广告"));
        for (int click = 1; click <= 3; click++)
        {
            Player.Click(Canvas + "/bottomBorder/ShuffleButtonBackGround");
            Player.Wait(1.5f);
            seen.Add(Places());
            Assert.Equal(click == 3 ? ads + 1 : ads, Logs.Count(l => l.Contains("插页广告")));
        }
        Assert.True(seen.Count > 1);
        Assert.Empty(Errors);
    }

    [Fact]
    public void CatchingTheButterflyPaysItsCoins()
    {
        Play(0, 0, 2);
        Player.Wait(3);
        // butterflySeat is the grid index the butterfly sits on. The table lists the cells of each
        // word in level (0,0,2), so the swiped word is the first one that covers the seat.
        int seat = CreateGameLevel.Instance.butterflySeat;
        var words = new Dictionary<string, int[]> { { "CART", new[] { 0, 1, 2, 3 } }, { "ARC", new[] { 1, 5, 9 } }, { "TAR", new[] { 3, 7, 11 } }, { "CAR", new[] { 9, 10, 11 } } };
        Swipe(words.First(w => w.Value.Contains(seat)).Key);
        Player.Wait(4);
        // The catch pays bufferflyCoin on top of StartGold, since no hint or other coins were
        // spent.
        Assert.Equal(SDKInfo.Inst.StartGold + GameData.Instance.bufferflyCoin, Coins);
        Assert.Empty(Errors);
    }

    [Fact]
    public void TheStarWordRevealsTheStarMapLetters()
    {
        Play(0, 1, 0);
        // TIE is this level's star word. Finding it saves "1" under "010IsStarComplete" and fills
        // the star cells 0, 15 and 13.
        Assert.Equal(SelectedResult.Correct, Swipe("TIE"));
        Player.Wait(2);
        Assert.Equal("1", PlayerPrefs.GetString("010IsStarComplete"));
        Assert.Equal(new[] { "T", "I", "E" }, new[] { 0, 15, 13 }.Select(i => Cell(i).word));
        Assert.Empty(Errors);
    }

    [Fact]
    public void TheSwipeTutorialShowsOnceAndIsNotShownAgain()
    {
        // With guides not done, the swipe guide shows, blocks the shuffle (so no ad is logged) and
        // accepts only its word. Solving the level sets isNG to 1.
        Play(0, 0, 0, false);
        Assert.True(GameData.Instance.IsNewPlay);
        Assert.True(Player.Find("ShadeCanvas(Clone)/HintImage/LegText").activeInHierarchy);
        for (int click = 0; click < 3; click++) Player.Click(Canvas + "/bottomBorder/ShuffleButtonBackGround"); // the guide blocks it
        Assert.DoesNotContain(Logs, l => l.Contains("插页广告"));
        Assert.Equal(SelectedResult.Invalid, Swipe("GEL")); // the guide takes only its word: GEL is not submitted
        Solve("LEG", "GEL");
        Assert.Equal(1, PlayerPrefs.GetInt("isNG"));

        // Deletes level 000's saved words and state and rewinds SolvedLevelIndex, then reloads.
        // The level plays again, but isNG stays set, so no guide appears and GEL is Correct.
        foreach (string key in new[] { "000H", "000V", "000State" }) PlayerPrefs.DeleteKey(key);
        PlayerPrefs.SetInt("SolvedLevelIndex", 0);
        Player.Load("GamePlayScene");
        Player.Click("StartCanvas(Clone)/PlayButton/PlayButton");
        Player.Wait(2);
        Assert.False(ShadeUIManager.Instance.gameObject.activeSelf);
        Assert.Equal(SelectedResult.Correct, Swipe("GEL"));
        Assert.Empty(Errors);
    }

    [Fact]
    public void NextFromATutorialLevelShowsTheNextLevelsTutorial()
    {
        Play(0, 0, 0, false);
        Solve("LEG", "GEL");
        Player.Click(Canvas + "/NextButton");
        Player.Wait(4);
        // The level after the first tutorial has an extra-word guide. ShadeUIManager exposes that
        // guide's answer, and swiping it returns Extra.
        Assert.True(CreateGameLevel.Instance.IsExtraWord());
        Assert.True(Player.Find("ShadeCanvas(Clone)/TopImage").activeInHierarchy);
        Assert.Equal(SelectedResult.Extra, Swipe(ShadeUIManager.Instance.ExtraWordAnswer));
        Assert.Empty(Errors);
    }

    // The extra-word guide set, as the inspector does, on a six-letter level: its word CLIP is
    // found after longer dead ends under the head CL.
    [Fact]
    public void TheExtraWordGuideFindsItsWordPastLongerDeadEnds()
    {
        Start(1, 1, 2, true, false);
        // Points the guide's three index fields at level (1,1,2), the same level Start seeded, so
        // the guide opens on it.
        Player.Add("EventSystem", "NoviceGuidance");
        foreach (var field in new[] { ("EwChapterIndex", "1"), ("EwSectionIndex", "1"), ("EwLevelIndex", "2") })
            Player.Set("EventSystem", "NoviceGuidance", field.Item1, field.Item2);
        Player.Click("StartCanvas(Clone)/PlayButton/PlayButton");
        Player.Wait(2);
        Assert.True(Player.Find("ShadeCanvas(Clone)/TopImage").activeInHierarchy);
        Assert.Equal(SelectedResult.Extra, Swipe("CLIP"));
        Assert.Equal("CLIP", PlayerPrefs.GetString("112Extra"));
        Assert.Empty(Errors);
    }
}
