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

    void Play(int chapter, int section, int level)
    {
        Start(chapter, section, level);
        Player.Click("StartCanvas(Clone)/PlayButton/PlayButton");
        Player.Wait(2);
    }

    // Swipes each word's letters on the wheel, as a finger does.
    void Swipe(params string[] words) { foreach (string word in words) base.Swipe(word); }

    string Text(string path) { return Player.Find(path).GetComponent<Text>().text; }
    bool Active(string path) { GameObject go = Player.Find(path); return go != null && go.activeInHierarchy; }
    static int Coins { get { return GameData.Instance.GetGoldValue(); } }

    [Fact]
    public void FiveExtraWordsFillTheBottleAndClaimPaysTheRewardOnce()
    {
        Play(0, 1, 1);
        Swipe("BAD", "BED", "RED", "READ", "BAR");
        Assert.Equal(5, PlayerPrefs.GetInt("ExtraWordCount"));
        Player.Click("PlayCanvas(Clone)/bottleButton");
        Player.Wait(1);
        Assert.Equal("CLAIM", Text(Ew + "CloseButton/Text"));
        Assert.Equal("+5", Text(Ew + "Canvas/FoundImage/CoinText"));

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
        Assert.Empty(Errors);
    }

    [Fact]
    public void BelowTheNeedTheBadgeCountsAndTheLevelsExtraWordsAreListed()
    {
        Play(0, 1, 1);
        PlayerPrefs.SetInt("RewardCount", 2);
        GameData.Instance.ExtraWord.RewardCount = 2;
        Swipe("BAD", "BED", "RED", "READ", "BAR");
        Player.Click("PlayCanvas(Clone)/bottleButton");
        Player.Wait(1);
        Assert.Equal("5/10", Text(Ew + "Canvas/FoundImage/ResultText"));
        Assert.False(Active(Ew + "AdsButton"));

        Player.Click(Ew + "ExtraWordButton");
        Player.Wait(1);
        Assert.Equal("BAD   BED   RED   READ   BAR   ", Text(Ew + "PanelImage/ExtraWordsText"));
        Player.Click(Ew + "ExtraWordsList/ShowButton");
        Assert.Equal(new[] { "BAD", "BED", "RED", "READ", "BAR" },
            Player.Find("ExtraWordsListCanvas(Clone)/ExtraWordsListImage/WordsImage").GetComponentsInChildren<Text>().Select(t => t.text));

        Player.Click(Ew + "HelpButton");
        Player.Wait(1);
        Assert.Equal("ew_help_1", Player.Find("EWCanvas(Clone)/Scaler/DisImage1").GetComponent<Image>().sprite.name);
        Player.Click("EWCanvas(Clone)/Scaler/GoButton");
        Assert.Equal("ew_help_2", Player.Find("EWCanvas(Clone)/Scaler/DisImage1").GetComponent<Image>().sprite.name);
        Player.Click("EWCanvas(Clone)/Scaler/CloseButton");
        Player.Wait(1);
        Assert.False(Active("EWCanvas(Clone)"));
        Assert.Empty(Errors);
    }

    [Fact]
    public void SolvedWordsAreRecordedUnderTheirLetterAndTheDictionaryGiftPaysItsCoins()
    {
        Play(0, 1, 2);
        Swipe("LEMON", "ONE", "LONE", "MELON");
        Assert.Equal(new[] { "leg", "lemon", "lone" }, GameData.Dic_GameDictionary._SolvedWordsAssets.Single(d => d._Head == "L")._Words);
        Assert.Equal(new[] { "one" }, GameData.Dic_GameDictionary._SolvedWordsAssets.Single(d => d._Head == "O")._Words);
        Assert.EndsWith("|LEMON|ONE|LONE|MELON", GameData.Dic_SolvedWordsInDic);
        Assert.Single(GameData.Dic_GiftReadyList);
        Player.Wait(3);
        Player.Click("PlayCanvas(Clone)/DictionaryButton");

        Dic_Word word = Player.Find("Dic_Prefab(Clone)/Word").GetComponent<Dic_Word>();
        word.SetWord(Dic_WordType.Lock, "lemon");
        Assert.Equal(GameData.Dic_WordLock, Text("Dic_Prefab(Clone)/Word"));
        word.SetWord(Dic_WordType.New, "lemon");
        Assert.Equal("lemon", Text("Dic_Prefab(Clone)/Word"));
        Assert.True(Active("Dic_Prefab(Clone)/Word/NewTag"));

        int coins = Coins, gold = GameData.Dic_CurrentGiftGold;
        Player.Click("Dic_Prefab(Clone)/Gift");
        Player.Wait(1);
        Player.Click("SpinRewardCanvas(Clone)/Rewards/ClaimButton");
        Player.Wait(3);
        Assert.Equal(coins + gold, Coins);
        Assert.Empty(GameData.Dic_GiftReadyList);
        Assert.False(Active("Dic_Prefab(Clone)/Gift"));
        Assert.Empty(Errors);
    }

    [Fact]
    public void ALetterTabShowsItsHeadAndSwitches()
    {
        Start(0, 0, 0);
        Player.Click("StartCanvas(Clone)/DictionaryButton");
        Dic_Tags tag = Player.Find("Dic_Prefab(Clone)/Tag").GetComponent<Dic_Tags>();
        tag.InitTag("B", true, 0.5f);
        Assert.Equal("B", Text("Dic_Prefab(Clone)/Tag/Text"));
        Assert.Equal(1.3f, tag.transform.localScale.x, 3);
        tag.changeState(false);
        Player.Wait(1);
        Assert.Equal(1f, tag.transform.localScale.x, 3);

        tag.RefreshTag(GameData.Dic_CurrentTagHead, 0.5f);
        Player.Wait(1);
        Assert.Equal("A", Text("Dic_Prefab(Clone)/Tag/Text"));
        Assert.Equal(1.3f, tag.transform.localScale.x, 3);
        tag.RefreshTag(GameData.Dic_HeadNull, 0.5f);
        Player.Wait(1);
        Assert.False(Active("Dic_Prefab(Clone)/Tag"));
        Assert.Empty(Errors);
    }

    [Fact]
    public void WithSoundOffNoEffectPlaysAndWithMusicOffChangeBgmStartsNothing()
    {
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
    public void StartScreenMenuButtonsDoWhatTheirHandlersSay()
    {
        Start(0, 0, 0);
        Player.Click("StartCanvas(Clone)/ContactButton");
        Assert.Contains("Application.OpenURL: " + SDKInfo.Inst.APPURL, Logs);

        Player.Click("StartCanvas(Clone)/Collection/CollectionButton");
        Player.Wait(1);
        Assert.True(Active("CollectionCanvas(Clone)/Scaler"));
        Assert.True(CollectionUIManager.Instance.isCollection);

        Player.Click("StartCanvas(Clone)/DictionaryButton");
        Assert.NotNull(Player.Find("Dic_Prefab(Clone)/Word"));
        Assert.Equal("xh", Player.Find("StartCanvas(Clone)/Logo/LogoAnimation(Clone)").GetComponent<Spine.Unity.SkeletonAnimation>().AnimationState.GetCurrent(0).ToString());
        Assert.Empty(Errors);
    }
}
