using System;
using UnityEngine;
using Xunit;

// Jobs 12-17: pause/settings, the chapter maps and level list, themes, collection, quit dialog.
public class NavigationTests : GameTest
{
    // The start screen with today's daily reward already taken and the given progress saved.
    void Start(int solvedChapter = 0, int solvedSection = 0)
    {
        PlayerPrefs.SetInt("year", DateTime.Today.Year);
        PlayerPrefs.SetInt("month", DateTime.Today.Month);
        PlayerPrefs.SetInt("day", DateTime.Today.Day);
        PlayerPrefs.SetInt("SolvedChapterIndex", solvedChapter);
        PlayerPrefs.SetInt("SolvedSectionIndex", solvedSection);
        Player.Load("GamePlayScene");
    }

    bool Active(string path) { GameObject go = Player.Find(path); return go != null && go.activeInHierarchy; }

    [Fact]
    public void SettingsTogglesAreSavedAndObeyed()
    {
        Start();
        AudioSource bgm = Player.Find("SndMgr/_bgm").GetComponent<AudioSource>();
        AudioSource snd = Player.Find("SndMgr/_snd").GetComponent<AudioSource>();
        Assert.True(bgm.isPlaying);
        Player.Click("CommonCanvas(Clone)/setBtt/btt");
        Player.Wait(1);
        Player.Click("SettingsCanvas(Clone)/Scaler/MusicButton");
        Player.Click("SettingsCanvas(Clone)/Scaler/AudioButton");
        Assert.Equal(0, PlayerPrefs.GetInt("IsMusicOpen", 1));
        Assert.Equal(0, PlayerPrefs.GetInt("IsAudioOpen", 1));
        Assert.False(bgm.isPlaying);
        Assert.True(Active("SettingsCanvas(Clone)/Scaler/AudioButton/StopLineImage"));

        snd.lastOneShot = null;
        Player.Click("SettingsCanvas(Clone)/Scaler/RateButton");
        Player.Frame();
        Assert.Null(snd.lastOneShot);
        Assert.Contains("https://studio.example/contact", string.Join("\n", Logs));

        Player.Click("SettingsCanvas(Clone)/Scaler/MusicButton");
        Assert.True(bgm.isPlaying);
        Player.Click("SettingsCanvas(Clone)/Scaler/CloseButton");
        Player.Wait(1);
        Assert.False(Active("SettingsCanvas(Clone)"));
        Assert.Empty(Errors);
    }

    [Fact]
    public void QuitDialogOpensOnEscapeAndCancelCloses()
    {
        Start();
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
