/*
 * Plays levels through the host's Player to check the extra-words bottle and its claim, the word
 * dictionary with its new-word marks and gift, the sound and music switches, and the start
 * screen's menu buttons. Tests set progress with GameTest.Start and submit words letter by letter
 * through GameTest.Swipe. They read results from PlayerPrefs keys, Text labels, sprite names and
 * the sound manager's audio sources, and each ends by requiring that no error was logged.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// Jobs 10, 18, 23 and 25: the extra-words bottle, sound, the dictionary and the start screen's menu buttons.
public class ExtraWordsDictionarySoundTests : GameTest
{
    const string Ew = "ExtraWordsCanvas(Clone)/";
    const string Wheel = "PlayCanvas(Clone)/ShuffleCenterPostion";

    /// <summary>
    /// Starts at the given 0-based chapter, section and level, opens the board from the play button
    /// and waits two seconds for it.
    /// </summary>
    void Play(int chapter, int section, int level)
    {
        Start(chapter, section, level);
        Player.Click("StartCanvas(Clone)/PlayButton/PlayButton");
        Player.Wait(2);
    }

    // Swipes each word's letters on the wheel, as a finger does.
    void Swipe(params string[] words) { foreach (string word in words) base.Swipe(word); }

    /// <summary>
    /// Reads the label of the Text at a path; if Find gives null, the GetComponent call throws
    /// instead of returning null.
    /// </summary>
    string Text(string path) { return Player.Find(path).GetComponent<Text>().text; }

    [Fact]
    public void FiveExtraWordsAreListedFillTheBottleAndClaimPaysTheRewardOnce()
    {
        Play(0, 1, 1);
        // Five extra words fill the bottle: the count key reaches 5, and the panel offers CLAIM
        // for +5 coins.
        Swipe("BAD", "BED", "RED", "READ", "BAR");
        Assert.Equal(5, PlayerPrefs.GetInt("ExtraWordCount"));
        Player.Click("PlayCanvas(Clone)/bottleButton");
        Player.Wait(1);
        Assert.Equal("CLAIM", Text(Ew + "CloseButton/Text"));
        Assert.Equal("+5", Text(Ew + "Canvas/FoundImage/CoinText"));

        Player.Click(Ew + "ExtraWordButton");
        Player.Wait(1);
        // The list joins the words in the order found, each followed by three spaces, the last one
        // included.
        Assert.Equal("BAD   BED   RED   READ   BAR   ", Text(Ew + "PanelImage/ExtraWordsText"));
        const string Drawer = "ExtraWordsListCanvas(Clone)/ExtraWordsListImage/WordsImage";
        // Showing, closing and showing the drawer again must still list each word once, in order.
        Player.Click(Ew + "ExtraWordsList/ShowButton");
        Player.Click(Ew + "ExtraWordsList/CloseButton");
        Player.Click(Ew + "ExtraWordsList/ShowButton");
        Assert.Equal(new[] { "BAD", "BED", "RED", "READ", "BAR" }, Player.Find(Drawer).GetComponentsInChildren<Text>().Select(t => t.text));
        Player.Click(Ew + "ExtraWordsList/CloseButton");

        Player.Click(Ew + "HelpButton");
        Player.Wait(1);
        // The help screen's Go button swaps the picture from the first help sprite to the second.
        Assert.Equal("ew_help_1", Player.Find("EWCanvas(Clone)/Scaler/DisImage1").GetComponent<Image>().sprite.name);
        Player.Click("EWCanvas(Clone)/Scaler/GoButton");
        Assert.Equal("ew_help_2", Player.Find("EWCanvas(Clone)/Scaler/DisImage1").GetComponent<Image>().sprite.name);
        Player.Click("EWCanvas(Clone)/Scaler/CloseButton");
        Player.Wait(1);
        Assert.False(Active("EWCanvas(Clone)"));

        // CLAIM pays the 5 coins (100 + 5 = 105), empties the count, counts one reward and turns
        // the button into CLOSE; a second press only closes and pays nothing.
        Player.Click(Ew + "CloseButton");
        Player.Wait(3);
        Assert.Equal(105, Coins);
        Assert.Equal(0, PlayerPrefs.GetInt("ExtraWordCount"));
        Assert.Equal(1, PlayerPrefs.GetInt("RewardCount"));
        Assert.Equal("CLOSE", Text(Ew + "CloseButton/Text"));

        Player.Click(Ew + "CloseButton");
        Player.Wait(2);
        Assert.Equal(105, Coins);
        Assert.False(Active("ExtraWordsCanvas(Clone)"));
        Assert.False(PlayUIManager.Instance.bottle.isExtraWord);
        Player.Click("PlayCanvas(Clone)/bottleButton");
        Player.Wait(1);
        // Reopened at 0 of 5, the panel shows the count, CLOSE and no ads button.
        Assert.Equal("0/5", Text(Ew + "Canvas/FoundImage/ResultText")); // below the need: a count, no claim
        Assert.Equal("CLOSE", Text(Ew + "CloseButton/Text"));
        Assert.False(Active(Ew + "AdsButton"));
        Assert.Empty(Errors);
    }

    const string Dic = "Dic_Prefab(Clone)/";

    // The shown words of the current letter; a new word is marked with "*".
    string[] Words(string head)
    {
        // Clicks the tag at the head's index in the dictionary assets, so the tags must follow
        // that order. It returns each word label with * where its first child, the new mark, is
        // active.
        Player.Click(Dic + "Tags/Tag(Clone)[" + GameData.Dic_GameDictionary._DictionaryAssets.FindIndex(d => d._Head == head) + "]");
        return Player.Find(Dic + "Words").GetComponentsInChildren<Dic_Word>()
            .Select(w => w.GetComponent<Text>().text + (w.transform.GetChild(0).gameObject.activeSelf ? "*" : "")).ToArray();
    }

    [Fact]
    public void TheDictionaryShowsEachLettersWordsLockedNewOrSolvedAndItsGiftPaysOnce()
    {
        // The words found here are marked new the first time their letter is viewed, while leg
        // shows no mark.
        Play(0, 1, 2);
        Swipe("LEMON", "ONE", "LONE", "MELON");
        Player.Wait(3);
        Player.Click("PlayCanvas(Clone)/DictionaryButton");
        string[] l = Words("L");
        Assert.Equal(new[] { "leg", "lemon*", "lone*" }, l.Where(w => w != GameData.Dic_WordLock));
        // Every word of the L asset has an entry, shown or locked, so the locked placeholders make
        // up the rest of the count.
        Assert.Equal(GameData.Dic_GameDictionary._DictionaryAssets.Single(d => d._Head == "L")._Words.Count, l.Length);
        Assert.Equal(new[] { "one*" }, Words("O").Where(w => w != GameData.Dic_WordLock));
        // Viewing a letter once clears its new marks, so L shows no * the second time.
        Assert.Equal(new[] { "leg", "lemon", "lone" }, Words("L").Where(w => w != GameData.Dic_WordLock));

        // The gift pays the current gift gold once: the ready list empties and, once the
        // dictionary is closed and reopened, the gift is hidden.
        int coins = Coins, gold = GameData.Dic_CurrentGiftGold;
        Player.Click(Dic + "Gift");
        Player.Wait(1);
        Player.Click("SpinRewardCanvas(Clone)/Rewards/ClaimButton");
        Player.Wait(3);
        Assert.Equal(coins + gold, Coins);
        Assert.Empty(GameData.Dic_GiftReadyList);
        Player.Click(Dic + "CloseButton");
        Assert.Null(Player.Find("Dic_Prefab(Clone)"));
        Player.Click("PlayCanvas(Clone)/DictionaryButton");
        Assert.False(Active(Dic + "Gift"));
        Assert.Empty(Errors);
    }

    [Fact]
    public void WithSoundOffNoEffectPlaysAndWithMusicOffChangeBgmStartsNothing()
    {
        // Both switches are off and stored before the scene loads, so a button click, a level
        // sound and changeBgm must all play nothing.
        PlayerPrefs.SetInt("IsAudioOpen", 0);
        PlayerPrefs.SetInt("IsMusicOpen", 0);
        Start(0, 0, 0);
        AudioSource bgm = Player.Find("SndMgr/_bgm").GetComponent<AudioSource>();
        AudioSource snd = Player.Find("SndMgr/_snd").GetComponent<AudioSource>();
        Player.Click("StartCanvas(Clone)/AdsFreeButton");
        LevelSounds.Instance.PlayAudio("win");
        Glb<SndMgr>.Inst.changeBgm("game", true, true);
        Player.Wait(1);
        Assert.Null(snd.lastOneShot);
        Assert.False(bgm.isPlaying);

        // Turned back on through PlayerPrefs alone, with no reload, the click sound and the game
        // track must play; stopBgm(true) stops the music with no wait.
        PlayerPrefs.SetInt("IsAudioOpen", 1);
        PlayerPrefs.SetInt("IsMusicOpen", 1);
        Player.Click("StartCanvas(Clone)/AdsFreeButton");
        Assert.Equal("btn_click", snd.lastOneShot.name);
        Glb<SndMgr>.Inst.changeBgm("game", true, true);
        Player.Wait(1);
        Assert.Equal("bgm_fight_loop", bgm.clip.name);
        Assert.True(bgm.isPlaying);
        Glb<SndMgr>.Inst.stopBgm(true);
        Assert.False(bgm.isPlaying);
        Assert.Empty(Errors);
    }

    [Fact]
    public void MapMusicPlaysOnAndAChangedGroupStartsAfterTheTrackEndsAndItsPause()
    {
        Start(0, 0, 0);
        AudioSource bgm = Player.Find("SndMgr/_bgm").GetComponent<AudioSource>();
        // The map track plays after 1.5 seconds. changeBgm with false keeps the current clip; it
        // stops within a second and the game group's track follows some ten seconds later.
        Player.Wait(1.5f);
        Assert.True(bgm.isPlaying);
        Glb<SndMgr>.Inst.changeBgm("game", false, true);
        Assert.Equal("bgm_map_loop", bgm.clip.name);
        Player.Wait(1);
        Assert.False(bgm.isPlaying);
        Player.Wait(10);
        Assert.True(bgm.isPlaying);
        Assert.Equal("bgm_fight_loop", bgm.clip.name);
        Assert.Empty(Errors);
    }

    [Fact]
    public void SoundPlayerKeepsItsMuteAfterTheSceneReloads()
    {
        Start(0, 0, 0);
        // Mute is static, so it outlives the scene load (GameTest resets statics only between
        // tests), and the SoundPlayer added in the new scene must start muted.
        Player.Run("add EventSystem SoundPlayer");
        SoundPlayer.Mute = true;
        Player.Load("GamePlayScene");
        Player.Run("add EventSystem SoundPlayer");
        Assert.True(Player.Find("EventSystem").GetComponent<AudioSource>().mute);
        Assert.Empty(Errors);
    }

    [Fact]
    public void StartScreenMenuButtonsDoWhatTheirHandlersSay()
    {
        Start(0, 0, 0);
        // The contact button is checked only through the logged Application.OpenURL call with the
        // configured app URL.
        Player.Click("StartCanvas(Clone)/ContactButton");
        Assert.Contains("Application.OpenURL: " + SDKInfo.Inst.APPURL, Logs);

        Player.Click("StartCanvas(Clone)/Collection/CollectionButton");
        Player.Wait(1);
        Assert.True(Active("CollectionCanvas(Clone)/Scaler"));
        Assert.True(CollectionUIManager.Instance.isCollection);

        Player.Click("StartCanvas(Clone)/DictionaryButton");
        // At the first level every A word is locked and there is no gift; the logo's Spine
        // animation on track 0 must be xh.
        Assert.All(Words("A"), w => Assert.Equal(GameData.Dic_WordLock, w));
        Assert.False(Active(Dic + "Gift"));
        Assert.Equal("xh", Player.Find("StartCanvas(Clone)/Logo/LogoAnimation(Clone)").GetComponent<Spine.Unity.SkeletonAnimation>().AnimationState.GetCurrent(0).ToString());
        Assert.Empty(Errors);
    }
}
