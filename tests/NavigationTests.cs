/*
 * Walks the menus around play: settings, pause, level list, chapter maps, themes, collection and
 * the quit dialog. It checks which canvases are active, titles, sprite names and saved
 * PlayerPrefs. PlayAndQuit is the usual way into the level list: it plays the reached level,
 * pauses with Escape and quits the level. Sprite, Title and LevelButtons read an image's sprite
 * name, the shared title label and the number of level buttons. Section picks a chapter item and a
 * section button by sibling index. Titles follow the open screen: "Packages" on the chapter map,
 * the section name on the level list, and the section name plus a level number counted from 1 in
 * play.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// Jobs 12-17: pause/settings, the chapter maps and level list, themes, collection, quit dialog.
public class NavigationTests : GameTest
{
    const string Pause = "PausedCanvas(Clone)/Scaler/";
    const string Levels = "LevelCanvas(Clone)/LevelScrollRect/content";
    /// <summary>
    /// The return button sits on a shared canvas. The tests expect it hidden on the start and play
    /// screens and shown on the level list and chapter map.
    /// </summary>
    const string Return = "CommonCanvas(Clone)/returnBtt/btt";

    // Play the reached level, then Esc and Quit level.
    void PlayAndQuit()
    {
        Player.Click("StartCanvas(Clone)/PlayButton/PlayButton");
        Player.Wait(3);
        Player.Key("Escape");
        Player.Wait(1);
        Player.Click(Pause + "QuitButton");
        Player.Wait(2);
    }

    string Sprite(string path) { return Player.Find(path).GetComponent<Image>().sprite.name; }
    string Title() { return Player.Find("CommonCanvas(Clone)/titleText/Text").GetComponent<Text>().text; }
    int LevelButtons() { return Player.Find(Levels).transform.childCount; }
    static string Section(int chapter, int section)
    {
        // A bracketed number selects the n-th of same-named children, so Section(1, 0) is chapter
        // 1's first section button.
        return "ChapterUIPanel(Clone)/root/chapterRoot/ChapterUIItem(Clone)[" + chapter + "]/SectionBtt(Clone)[" + section + "]";
    }

    [Fact]
    public void SettingsTogglesAreSavedAndObeyed()
    {
        Start(0, 0, 0);
        AudioSource bgm = Player.Find("SndMgr/_bgm").GetComponent<AudioSource>();
        AudioSource snd = Player.Find("SndMgr/_snd").GetComponent<AudioSource>();
        // Music is expected to play as soon as the start screen is up.
        Assert.True(bgm.isPlaying);
        Player.Click("CommonCanvas(Clone)/setBtt/btt");
        Player.Wait(1);
        Player.Click("SettingsCanvas(Clone)/Scaler/MusicButton");
        Player.Click("SettingsCanvas(Clone)/Scaler/AudioButton");
        // Each toggle saves 0, and the default of 1 stands for on. Turning music off stops _bgm,
        // and the audio button shows its stop line.
        Assert.Equal(0, PlayerPrefs.GetInt("IsMusicOpen", 1));
        Assert.Equal(0, PlayerPrefs.GetInt("IsAudioOpen", 1));
        Assert.False(bgm.isPlaying);
        Assert.True(Active("SettingsCanvas(Clone)/Scaler/AudioButton/StopLineImage"));

        // Clearing lastOneShot shows that, with sound off, Rate plays no click. It only logs a
        // contact address.
        snd.lastOneShot = null;
        Player.Click("SettingsCanvas(Clone)/Scaler/RateButton");
        Player.Frame();
        Assert.Null(snd.lastOneShot);
        Assert.Contains("https://studio.example/contact", string.Join("\n", Logs));

        Player.Click("SettingsCanvas(Clone)/Scaler/MusicButton");
        // Turning music back on restarts the music source.
        Assert.True(bgm.isPlaying);
        Player.Click("SettingsCanvas(Clone)/Scaler/CloseButton");
        Player.Wait(1);
        Assert.False(Active("SettingsCanvas(Clone)"));
        Assert.Empty(Errors);
    }

    [Fact]
    public void QuitLevelReachesTheLevelListAndAChosenLevelPlays()
    {
        Start(0, 1, 2);
        PlayAndQuit();
        Assert.False(Active("PlayCanvas(Clone)"));
        Assert.True(Active(Levels));
        // Section (0,1) has 3 level buttons and is titled Sugar. Choosing the first button plays
        // LevelIndex 0, titled "Sugar-1", with settings shown and return hidden.
        Assert.Equal(3, LevelButtons());
        Assert.Equal("Sugar", Title());
        Assert.True(Active(Return));

        Player.Click(Levels + "/LevelButton(Clone)[0]");
        Player.Wait(3);
        Assert.True(Active("PlayCanvas(Clone)"));
        Assert.False(Active(Levels));
        Assert.Equal(0, GameData.Instance.LevelIndex);
        Assert.Equal("Sugar-1", Title());
        Assert.True(Active("CommonCanvas(Clone)/setBtt/btt"));
        Assert.False(Active(Return));
        Assert.Empty(Errors);
    }

    [Fact]
    public void PauseOpensHelpClosesBackToPlayAndGoesHome()
    {
        Start(0, 1, 2);
        PlayAndQuit();
        Player.Click(Levels + "/LevelButton(Clone)[0]");
        Player.Wait(3);
        Player.Key("Escape"); // the first Esc after Quit level pauses again
        Player.Wait(1);
        // Help opens over the pause panel. Closing help and then pause returns to play, where the
        // settings button pauses again and GoHome leads to the start screen.
        Player.Click(Pause + "HelpButton");
        Assert.True(Active("HelpCanvas(Clone)"));
        Player.Click("HelpCanvas(Clone)/Scaler/CloseButton");
        Player.Click(Pause + "CloseButton");
        Player.Wait(1);
        Assert.False(Active("HelpCanvas(Clone)"));
        Assert.False(Active("PausedCanvas(Clone)"));
        Assert.True(Active("PlayCanvas(Clone)"));
        Player.Click("CommonCanvas(Clone)/setBtt/btt");
        Player.Wait(1);
        Player.Click(Pause + "GoHomeButton");
        Player.Wait(2);
        Assert.True(Active("StartCanvas(Clone)"));
        Assert.False(Active("PlayCanvas(Clone)"));
        Assert.Empty(Errors);
    }

    [Fact]
    public void PauseAfterTheScrollWordGameOpensWithThePauseButtons()
    {
        Start(0, 1, 1);
        Player.Click("StartCanvas(Clone)/ScrollWordButton/bttRoot");
        Player.Wait(2);
        Player.Click("CommonCanvas(Clone)/setBtt/btt");
        Player.Wait(1);
        Player.Click(Pause + "QuitButton");
        Player.Wait(3);
        Player.Click("StartCanvas(Clone)/PlayButton/PlayButton");
        Player.Wait(3);
        Player.Click("CommonCanvas(Clone)/setBtt/btt");
        Player.Wait(1);
        // After the scroll-word game is quit through pause, pausing a level still shows Quit and
        // no Rate button.
        Assert.True(Active(Pause + "QuitButton"));
        Assert.Null(Player.Find(Pause + "RateButton"));
        Assert.Empty(Errors);
    }

    [Fact]
    public void ChapterMapShowsSavedProgressAndOpensOnlyUnlockedSections()
    {
        Start(0, 1, 0);
        PlayAndQuit();
        Player.Click(Return);
        Player.Wait(1.5f);
        Assert.True(Active("ChapterUIPanel(Clone)"));
        Assert.Equal("Packages", Title());
        // At level (0,1,0), section 0 is flagged solved, section 1 unsolved and chapter 1 locked.
        // The sprite names are checked as they are spelled.
        Assert.Equal("sovledFlag", Sprite(Section(0, 0) + "/flagImg"));
        Assert.Equal("noSovledFlag", Sprite(Section(0, 1) + "/flagImg"));
        Assert.Equal("lockFlag", Sprite(Section(1, 0) + "/flagImg"));
        Assert.Equal("lockFlag", Sprite(Section(1, 1) + "/flagImg"));

        // A locked section ignores the click, so neither the level list opens nor the map closes.
        Player.Click(Section(1, 0));
        Player.Wait(1.5f);
        Assert.False(Active(Levels));
        Assert.True(Active("ChapterUIPanel(Clone)"));

        Player.Click(Section(0, 0));
        Player.Wait(1.5f);
        Assert.False(Active("ChapterUIPanel(Clone)"));
        Assert.True(Active(Levels));
        Assert.Equal(3, LevelButtons());
        // Section (0,0) opens a 3-button list titled Flour. Each return click then steps back one
        // screen: list, chapter map, start screen.
        Assert.Equal("Flour", Title());

        Player.Click(Return);
        Player.Wait(1.5f);
        Assert.True(Active("ChapterUIPanel(Clone)"));
        Player.Click(Return);
        Player.Wait(1.5f);
        Assert.True(Active("StartCanvas(Clone)"));
        Assert.False(Active("ChapterUIPanel(Clone)"));
        Assert.True(Active("CommonCanvas(Clone)/setBtt/btt"));
        Assert.False(Active(Return));
        Assert.Empty(Errors);
    }

    [Fact]
    public void OlderChapterMapPicksAnUnlockedSection()
    {
        Start(1, 0, 0);
        // Shows the older chapter canvas directly. Its buttons use the sprites Solved, NoSolved
        // and Lock, and only unlocked ones open a list.
        ChapterUIManager.Instance.gameObject.SetActive(true);
        Player.Wait(1);
        const string Grid = "ChapterCanvas(Clone)/ChapterScrollRect/ChapterImage(Clone)";
        Assert.Equal("Solved", Sprite(Grid + "[0]/SectionButton(Clone)[1]/SectionImage"));
        Assert.Equal("NoSolved", Sprite(Grid + "[1]/SectionButton(Clone)[0]/SectionImage"));
        Assert.Equal("Lock", Sprite(Grid + "[1]/SectionButton(Clone)[1]/SectionImage"));

        Player.Click(Grid + "[1]/SectionButton(Clone)[1]");
        Player.Wait(1);
        Assert.False(Active(Levels));

        Player.Click(Grid + "[1]/SectionButton(Clone)[0]");
        Player.Wait(1);
        Assert.False(Active("ChapterCanvas(Clone)"));
        Assert.True(Active(Levels));
        // Opening chapter 1's first section sets ChapterIndex to 1 and shows the Apple list with
        // one level.
        Assert.Equal(1, GameData.Instance.ChapterIndex);
        Assert.Equal("Apple", Title());
        Assert.Equal(1, LevelButtons());
        Assert.Empty(Errors);
    }

    [Fact]
    public void ThemeChoiceIsSavedAndAppliedToThePlayScreen()
    {
        Start(0, 1, 1);
        Player.Click("StartCanvas(Clone)/PlayButton/PlayButton");
        Player.Wait(3);
        // The letter objects are captured before the theme changes, so the check below sees them
        // reskinned in place. Null entries are skipped.
        List<GameObject> letters = MonoSingleton<ThemesUIGamePlay>.Instance.Pictures.Where(p => p != null).ToList();
        Assert.NotEmpty(letters);
        Player.Click("CommonCanvas(Clone)/setBtt/btt");
        Player.Wait(1);
        Player.Click(Pause + "ThemesButton");
        Player.Wait(1);
        Player.Click("ThemesCanvas(Clone)/Scaler/ThemeItemBtt(Clone)[1]");
        // Theme item 1 saves Easter, gives the letters "Easter_" sprites and sets the title
        // colour. The logo skin is "Easter", but the bottle's is lowercase "easter".
        Assert.Equal("Easter", PlayerPrefs.GetString("ThemesState"));
        Assert.Equal(ThemesState.Easter, GameData.Instance.Themes.ThemesState);
        Assert.All(letters, p => Assert.StartsWith("Easter_", p.GetComponent<Image>().sprite.name));
        Assert.Equal(new Color32(112, 64, 160, 255), (Color32)Player.Find("CommonCanvas(Clone)/titleText/Text").GetComponent<Text>().color);
        Assert.Equal("Easter", Player.Find("StartCanvas(Clone)/Logo/LogoAnimation(Clone)").GetComponent<Spine.Unity.SkeletonAnimation>().skeleton.skinName);
        Assert.Equal("easter", PlayUIManager.Instance.bottle.GetComponent<Spine.Unity.SkeletonAnimation>().skeleton.skinName);
        Player.Add("EventSystem", "ThemesSquare"); // a square set to the chosen theme, as the inspector does
        ThemesSquare square = Player.Find("EventSystem").GetComponent<ThemesSquare>();
        square.state = GameData.Instance.Themes.ThemesState;
        // ExcuteThemes is sent by name and applies the square's state to its Image as the
        // "EasterBg" sprite.
        Player.Send("EventSystem", "ExcuteThemes");
        Assert.Equal("EasterBg", square.GetComponent<Image>().sprite.name);

        Player.Click("ThemesCanvas(Clone)/Scaler/CloseButton");
        Player.Wait(1);
        Assert.False(Active("ThemesCanvas(Clone)"));
        // Closing the themes panel also clears the isThemes flag.
        Assert.False(ThemesUIManager.Instance.isThemes);
        Assert.Empty(Errors);
    }

    [Fact]
    public void CollectionShowsOnePicturePerChapterLitOnceTheChapterIsCleared()
    {
        const string Content = "CollectionCanvas(Clone)/Scaler/content/Collection(Clone)";
        Start(0, 1, 2);
        Player.Click("StartCanvas(Clone)/Collection/CollectionButton");
        Player.Wait(1);
        // With no chapter cleared, the count reads 0/2 and the first picture is dimmed, with alpha
        // below 1.
        Assert.Equal("0/2", Player.Find("CollectionCanvas(Clone)/Scaler/resultTxt").GetComponent<Text>().text);
        Assert.True(Player.Find(Content + "[0]").GetComponent<Image>().color.a < 1);
        Player.Click("CollectionCanvas(Clone)/Scaler/CloseButton");
        Player.Wait(1);
        Assert.False(Active("CollectionCanvas(Clone)"));
        Assert.False(CollectionUIManager.Instance.isCollection);

        Player.Click("StartCanvas(Clone)/PlayButton/PlayButton"); // clear Newcomer
        Player.Wait(2);
        // These are level (0,1,2)'s words, the last level of chapter 0. Each result goes unchecked
        // here, unlike in Solve.
        foreach (string word in new[] { "LEMON", "ONE", "LONE", "MELON" }) Swipe(word);
        Player.Wait(5);
        Player.Click("PlayCanvas(Clone)/NextButton");
        Player.Wait(5);
        Player.Click("ThemeClearCanvas(Clone)/Scaler/CloseButton");
        Player.Wait(2);
        Player.Click("CommonCanvas(Clone)/collectionBtt/btt");
        Player.Wait(1);
        // After Newcomer is cleared, the count reads 1/2, the first picture is Collection1 at full
        // white and the second stays dimmed.
        Assert.Equal("1/2", Player.Find("CollectionCanvas(Clone)/Scaler/resultTxt").GetComponent<Text>().text);
        Assert.Equal("Collection1", Sprite(Content + "[0]"));
        Assert.Equal(Color.white, Player.Find(Content + "[0]").GetComponent<Image>().color);
        Assert.True(Player.Find(Content + "[1]").GetComponent<Image>().color.a < 1);
        Assert.Empty(Errors);
    }

    [Fact]
    public void QuitDialogOpensOnEscapeAndCancelCloses()
    {
        Start(0, 0, 0);
        // Escape on the start screen opens the quit dialog. Close hides it. OK also hides it, yet
        // Player.Quit stays false.
        Player.Key("Escape");
        Player.Wait(0.5f);
        Assert.True(Active("QuitCanvas(Clone)/Scaler/OKButton"));
        Player.Click("QuitCanvas(Clone)/Scaler/CloseButton");
        Player.Wait(1);
        Assert.False(Active("QuitCanvas(Clone)"));
        Assert.True(Active("StartCanvas(Clone)"));

        Player.Key("Escape");
        Player.Wait(0.5f);
        Player.Click("QuitCanvas(Clone)/Scaler/OKButton");
        Player.Wait(1);
        Assert.False(Active("QuitCanvas(Clone)"));
        Assert.False(Player.Quit);
        Assert.Empty(Errors);
    }
}
