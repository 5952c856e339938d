using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

// Job 24: the scroll-word mini-game from the start screen's button, played by dragging along rows.
public class ScrollWordTests : GameTest
{
    const string Canvas = "ScrollWordCanvas(Clone)";
    const string Result = Canvas + "/resultPanel/scaler/";
    const string Button = "StartCanvas(Clone)/ScrollWordButton/bttRoot";
    /// <summary>
    /// Gold per word by length: a 4- and a 6-letter word pay 2 + 5 = 7.
    /// </summary>
    static readonly Dictionary<int, int> Reward = new Dictionary<int, int> { { 3, 1 }, { 4, 2 }, { 5, 3 }, { 6, 5 } };

    UIScrollWordPanel Panel { get { return UIScrollWordPanel.Instance; } }

    void Boot(int hoursAgo = -1, int count = 0)
    {
        // hoursAgo -1 keeps the saved data. Otherwise the last refresh is set hoursAgo hours and
        // one minute back, so that much time has fully passed.
        if (hoursAgo >= 0)
            PlayerPrefs.SetString("_scroll_word_data", "{\"lastRefreshDate\":\"" + DateUtil.FormateDateTime(DateTime.Now.AddHours(-hoursAgo).AddMinutes(-1)) + "\",\"nowCount\":" + count + "}");
        Player.Load("GamePlayScene");
    }

    void Open()
    {
        Player.Click(Button);
        Player.Wait(5); // 0.5 s to open, the 3-2-1 count, then rows
    }

    int NowCount() { return ScrollWordDao.LoadData().nowCount; }

    /// <summary>
    /// Upper case to match how the used words are saved.
    /// </summary>
    static IEnumerable<string> Words() { return Resources.Load<DictionaryAssets>("Dictionary/DictionaryAsset")._DictionaryAssets.SelectMany(d => d._Words).Select(w => w.ToUpper()); }

    // As an earlier session saves them: every word but those of this length was planted already.
    static void UsedEarlierAllBut(int length) { PlayerPrefs.SetString("_scroll_used_words", "[\"" + string.Join("\",\"", Words().Where(w => w.Length != length)) + "\"]"); }

    List<UIScrollLineWord> Rows() { return Panel.contentRoot.GetComponentsInChildren<UIScrollLineWord>().ToList(); }

    string PathOf(UIScrollLineAbc abc)
    {
        Transform row = abc.transform.parent;
        int r = Rows().IndexOf(row.GetComponent<UIScrollLineWord>());
        int i = row.GetComponentsInChildren<UIScrollLineAbc>().ToList().IndexOf(abc);
        return Canvas + "/contentRoot/lineWordPre(Clone)[" + r + "]/abcPre(Clone)[" + i + "]";
    }

    // Presses letter `from` and drags on into the letter after `to`: a letter is taken once the
    // pointer passes its middle. False when those letters are no longer all in the row.
    bool Drag(UIScrollLineWord row, int from, int to)
    {
        // Taking letters from..to needs the one after `to` as well, so from 2 to 4 drags letters 2
        // to 5. Missing letters have flown off and are null.
        if (to + 1 >= row.NowAbcs.Count || row.NowAbcs.Skip(from).Take(to - from + 2).Any(a => a == null)) return false;
        Player.Swipe(Enumerable.Range(from, to - from + 2).Select(i => PathOf(row.NowAbcs[i])).ToArray());
        Player.Wait(2);
        return true;
    }

    // Drags the word planted in a row (of that length, if one is given), waiting for one to scroll
    // fully into view (at most 20 s).
    string DragPlantedWord(int length = 0)
    {
        for (int second = 0; second < 20; second++)
        {
            // Returns the first row whose planted word can be dragged whole.
            foreach (UIScrollLineWord row in Rows().AsEnumerable().Reverse())
                if ((length == 0 || row.designWord.Length == length) && Drag(row, row.designWordBeginIndex, row.designWordBeginIndex + row.designWord.Length - 1)) return row.designWord;
            Player.Wait(1);
        }
        throw new InvalidOperationException("no planted word could be dragged in 20 s");
    }

    [Fact]
    public void DraggedDictionaryWordIsAcceptedAndNonWordIsNot()
    {
        Boot();
        Open();
        string word = DragPlantedWord();
        Assert.Equal(new[] { word }, Panel.selectedPanel.AllSelectedWords);

        var words = new HashSet<string>(Words());
        UIScrollLineWord row = Rows().Last(r => r.NowAbcs.All(a => a != null));
        // The first 3-letter run that isn't a dictionary word; it reads letters up to index 7, and
        // First throws if every run is a word.
        int at = Enumerable.Range(0, 6).First(i => !words.Contains(row.NowAbcs[i].Abc + row.NowAbcs[i + 1].Abc + row.NowAbcs[i + 2].Abc));
        Assert.True(Drag(row, at, at + 2));
        Assert.Equal(new[] { word }, Panel.selectedPanel.AllSelectedWords);
        // A rejected run keeps its letters in place.
        Assert.All(row.NowAbcs.Skip(at).Take(3), a => Assert.NotNull(a)); // still in the row
        // The flown letters went back to the pool (they are released twice): none is now in two places.
        List<UIScrollLineAbc> held = Rows().SelectMany(r => r.NowAbcs).Where(a => a != null).ToList();
        // No letter object appears twice across the rows.
        Assert.Equal(held.Count, held.Distinct().Count());
        Assert.Empty(Errors);
    }

    [Fact]
    public void RoundEndPaysTheRewardOfEachWordByLength()
    {
        Boot();
        Open();
        string first = DragPlantedWord(), second = DragPlantedWord();
        // With no Coin key yet, coins start at StartGold.
        int gold = PlayerPrefs.GetInt("Coin", SDKInfo.Inst.StartGold);
        // A round ends within 45 s.
        Player.Wait(45);
        int reward = Reward[first.Length] + Reward[second.Length];
        Assert.Equal("+" + reward, Player.Find(Canvas + "/resultPanel/scaler/addGoldTxt").GetComponent<UnityEngine.UI.Text>().text);
        Player.Click(Result + "claimBtt");
        Player.Wait(2);
        Assert.Equal(gold + reward, PlayerPrefs.GetInt("Coin"));
        Assert.Empty(Errors);
    }

    // Words planted in an earlier session (saved upper case) are not planted again, yet still count when
    // dragged; a row the inspector's debug fields make with a blank lights its planted word and takes a
    // word after the blank whole.
    [Fact]
    public void WordsUsedEarlierAreNotPlantedAgainAndARowWithABlankHintsAndTakesItsWord()
    {
        UsedEarlierAllBut(5);
        Boot();
        Open();
        Player.Wait(4);
        // Every other length is used up, so every row plants a 5-letter word.
        Assert.All(Rows(), r => Assert.Equal(5, r.designWord.Length));

        string path = Canvas + "/contentRoot/lineWordPre(Clone)[" + (Rows().Count - 1) + "]";
        UIScrollLineWord row = Rows().Last();
        // debugDesignBeginIndex 3 is CAT's position in the debug string "XY CAT Z".
        foreach (string[] field in new[] { new[] { "debugStr", "XY CAT Z" }, new[] { "debugDesignWord", "CAT" }, new[] { "debugDesignBeginIndex", "3" }, new[] { "debug", "true" }, new[] { "debugShowShine", "true" } })
            Player.Set(path, "UIScrollLineWord", field[0], field[1]);
        // Only the planted word's letters carry the shine material.
        Assert.Equal("CAT", string.Concat(row.NowAbcs.Where(a => a != null && a.abcImg.material != null).Select(a => a.Abc)));
        Player.Swipe(Enumerable.Range(2, 4).Select(i => path + "/abcPre(Clone)[" + i + "]").ToArray()); // C A T, then Z past the blank
        Player.Wait(2);
        Assert.Equal(new[] { "CAT" }, Panel.selectedPanel.AllSelectedWords);
        // CAT flies off, and X, Y and Z remain.
        Assert.Equal("XYZ", string.Concat(row.NowAbcs.Where(a => a != null).Select(a => a.Abc)));
        Assert.Empty(Errors);
    }

    // A reward of one gold flies one coin; once it lands the buttons answer again.
    [Fact]
    public void ClaimingOneGoldGivesTheInputBack()
    {
        // Only 3-letter words remain, so the reward is one gold.
        UsedEarlierAllBut(3);
        Boot();
        Open();
        DragPlantedWord(3);
        Player.Wait(45);
        Player.Click(Result + "claimBtt");
        Player.Wait(2);
        Player.Click(Result + "quitBtt");
        Player.Wait(1);
        Assert.False(Panel.gameObject.activeSelf);
        Assert.Empty(Errors);
    }

    [Fact]
    public void PlaysRefillAfterTheIntervalDropOneARoundAndWithNoneLeftPlayAgainAndTheStartButtonHide()
    {
        // Five hours since the refresh with 0 plays left refills the plays; opening spends one,
        // leaving 2, then 1, then 0.
        Boot(5, 0);
        Assert.True(Player.Find(Button).activeSelf);
        Open();
        foreach (int left in new[] { 2, 1 })
        {
            Assert.Equal(left, NowCount());
            Player.Wait(45);
            // The play button shows the plays left out of 3.
            Assert.Equal(left + "/3", Player.Find(Result + "playBtt/Text").GetComponent<UnityEngine.UI.Text>().text);
            Player.Click(Result + "playBtt");
            Player.Wait(5);
        }
        Assert.Equal(0, NowCount());
        Player.Wait(45);
        // With 0 plays left the play button hides.
        Assert.False(Player.Find(Result + "playBtt").activeSelf);
        Player.Click(Result + "quitBtt");
        Player.Wait(1);
        Assert.False(Panel.gameObject.activeSelf);
        Assert.True(Player.Find("StartCanvas(Clone)").activeSelf);
        // The start screen's button also hides once no plays are left.
        Assert.False(Player.Find(Button).activeSelf);
        Assert.Empty(Errors);
    }

    [Fact]
    public void EscapePausesAndQuitFromThePauseReturnsToTheStartScreen()
    {
        Boot();
        Open();
        Player.Key("Escape");
        Player.Wait(1);
        Assert.True(PausedPanel.Instance.Scaler.activeInHierarchy);
        Assert.Equal(SettingMode.playScene, PausedPanel.Instance.UIManager.mode);
        Assert.Empty(Errors);
        Player.Click("PausedCanvas(Clone)/Scaler/QuitButton");
        Player.Wait(1);
        Assert.False(Panel.gameObject.activeSelf);
        Assert.True(Player.Find("StartCanvas(Clone)").activeSelf);
        // Quitting clears the exit button proxy.
        Assert.Null(PausedPanel.Instance.UIManager.exitBttProxy);
    }
}
