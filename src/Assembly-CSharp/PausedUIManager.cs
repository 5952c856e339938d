/*
 * Runs a pause/settings panel whose button set depends on `mode`. The start-scene variant has
 * close, music, audio, bell, themes and rate buttons; the play-scene variant has close, music,
 * audio, help, home, themes, ask-friend and quit. Enabling the panel sets UIManager's Paused flag,
 * looks up and caches the child buttons under "Scaler", hides them, then reveals them one by one
 * in random order; disabling it clears Paused. Close, quit and home either hand control to an
 * assigned proxy delegate or drive the other UI singletons directly, and quit and home delay the
 * final panel swap by `duration` seconds.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;



using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using UnityEngine.UI;





//设置界面
public class PausedUIManager : MonoBehaviour
{

    /// <summary>
    /// When assigned, these delegates are called in place of the default close, quit or home
    /// handling, and the handler returns straight after the call.
    /// </summary>
    public Action<PausedUIManager> exitBttProxy;
    public Action<PausedUIManager> closeBttProxy;
    public Action<PausedUIManager> homeBttProxy;


    /// <summary>
    /// Used as the delay, in seconds, before the panel swap scheduled by OnButtonQuit and
    /// OnButtonGoHome.
    /// </summary>
    private float duration = 1f;//动画时间



    private GameObject MusicButton;
    private GameObject AudioButton;
    /// <summary>
    /// Chooses the canvas camera in Awake, the button set in OnEnable, and whether Escape is
    /// handled in Update.
    /// </summary>
    public SettingMode mode;

    /// <summary>
    /// Filled once, on the first enable where the list is empty; later enables reuse the same
    /// cached references.
    /// </summary>
    List<GameObject> settingButtons = new List<GameObject>();
    GameObject SmallBellButton, ThemesButton, RateButton, CloseButton, HelpButton, GoHomeButton, AskFriendButton, QuitButton;

    List<GameObject> PausedButtons = new List<GameObject>();
    /// <summary>
    /// Set by a start-scene close and cleared on each enable, so holding Escape cannot start the
    /// close a second time while the panel moves out.
    /// </summary>
    bool isClosing;
    private GameObject _scaler;         //动画Obj

    //动画
    private GameObject Scaler {
        get {
            if (_scaler == null) {
                // If no child is named "Scaler", FindChild returns null and reading .gameObject
                // throws.
                _scaler = transform.FindChild("Scaler").gameObject;
            }
            return _scaler;
        }
    }

    void Awake()
    {
        // The play scene uses the second entry of Camera.allCameras, so at least two active
        // cameras must exist when Awake runs.
        if (mode == SettingMode.playScene) {
            GetComponent<Canvas>().worldCamera = Camera.allCameras[1];
        }
        else {
            GetComponent<Canvas>().worldCamera = Camera.main;
        }
    }




    void OnDisable()
    {
        // Pairs with OnEnable, so Paused is true exactly while this panel is active.
        MonoSingleton<UIManager>.Instance.Paused = false;
    }


    void OnEnable()
    {
        
        MonoSingleton<UIManager>.Instance.Paused = true;
        // The null checks let buttons cached on an earlier enable skip the lookup.
        if (CloseButton == null) {
            CloseButton = Scaler.transform.FindChild("CloseButton").gameObject;
        }
        if (MusicButton == null) {
            MusicButton = Scaler.transform.FindChild("MusicButton").gameObject;
        }
        if (AudioButton == null) {
            AudioButton = Scaler.transform.FindChild("AudioButton").gameObject;
        }
        
        if (mode == SettingMode.startScene) {
            if (SmallBellButton == null) {
                SmallBellButton = Scaler.transform.FindChild("SmallBellButton").gameObject;
            }
            // ThemesButton is shared by both modes, so whichever mode runs first caches it for the
            // other.
            if (ThemesButton == null) {
                ThemesButton = Scaler.transform.FindChild("ThemesButton").gameObject;
            }
            if (RateButton == null) {
                RateButton = Scaler.transform.FindChild("RateButton").gameObject;
            }
            if (settingButtons.Count == 0) {
                
                settingButtons.Add(CloseButton);
                settingButtons.Add(MusicButton);
                settingButtons.Add(AudioButton);
                settingButtons.Add(SmallBellButton);
                settingButtons.Add(ThemesButton);
                settingButtons.Add(RateButton);
            }
            // Every button is hidden first so that RandomShowButton can reveal them one at a time.
            foreach (var item in settingButtons)
            {
                item.SetActive(false);
            }
            StartCoroutine(RandomShowButton(settingButtons));
        } else if(mode == SettingMode.playScene) {
            if (HelpButton == null) {
                HelpButton = Scaler.transform.FindChild("HelpButton").gameObject;
            }
            if (GoHomeButton == null) {
                GoHomeButton = Scaler.transform.FindChild("GoHomeButton").gameObject;
            }
            if (ThemesButton == null) {
                ThemesButton = Scaler.transform.FindChild("ThemesButton").gameObject;
            }
            if (AskFriendButton == null) {
                AskFriendButton = Scaler.transform.FindChild("AskFriendButton").gameObject;
            }
            if (QuitButton == null) {
                QuitButton = Scaler.transform.FindChild("QuitButton").gameObject;
            }
            if (PausedButtons.Count == 0) {
                PausedButtons.Add(CloseButton);
                PausedButtons.Add(MusicButton);
                PausedButtons.Add(AudioButton);

                PausedButtons.Add(HelpButton);
                PausedButtons.Add(GoHomeButton);
                PausedButtons.Add(ThemesButton);
                PausedButtons.Add(AskFriendButton);
                PausedButtons.Add(QuitButton);
            }
            foreach (var item in PausedButtons)
            {
                item.SetActive(false);
            }
            StartCoroutine(RandomShowButton(PausedButtons));
        }
        // The icons are resynced on every enable, because the sound flags may have changed while
        // the panel was hidden.
        SetMusicButton(MonoSingleton<SoundManger>.Instance.IsMusicOpen);
        SetAudioButton(MonoSingleton<SoundManger>.Instance.IsAudioOpen);

        isClosing = false;
    }

    void Update()
    {
        // Escape closes only the start-scene panel, and only while input is enabled, no close is
        // in progress and the themes panel is not open. Passing false skips the click sound.
        if (mode == SettingMode.startScene && UIEventSystem.EnableInput && Input.GetKeyDown(KeyCode.Escape) && !isClosing && !ThemesUIManager.Instance.isThemes) {
            OnButtonClose(false);
        }

        

    }



    IEnumerator RandomShowButton(List<GameObject> buttons)
    {
        // Works on a copy so RemoveAt never empties the cached list. The loop has no increment and
        // ends when the copy is empty; for 6 buttons that is 6 random picks 0.05 s apart, about
        // 0.3 s in all.
        buttons = new List<GameObject>(buttons);
        for (int i = 0; i < buttons.Count; )
        {
            int index = UnityEngine.Random.Range(0, buttons.Count);
            buttons[index].SetActive(true);
            yield return new WaitForSeconds(0.05f);
            buttons.RemoveAt(index);
        }
    }

    // 帮助界面显示
    public void HelpButtonClick()
    {
        MonoSingleton<LevelSounds>.Instance.PlayAudio("btn_click");
        HelpUIManager.Instance.Show(true);
       
        
        // Plays the "HelpButton" group's enter animation with no callback.
        Aux_BtnAni.grpIn("HelpButton", null);
        HelpUIManager.Instance.isHelp = true;
    }

    public void OnButtonShow()
    {
        PausedPanel.Instance.gameObject.SetActive(true);
    }

    public void OnButtonClose(bool playSound)
    {
        if (playSound) {
            MonoSingleton<LevelSounds>.Instance.PlayAudio("btn_click");
        }

        UIMovement.GetInstance().UI_MyMoveOut(Scaler);

        

        // Both the paused and settings button groups are animated out, whichever mode this panel
        // is in.
        Aux_BtnAni.grpOut("PausedButton", null);

        Aux_BtnAni.grpOut("SettingsButton", null);

        // The proxy returns before the mode branch, so with a proxy set isClosing stays false and
        // StartUIManager.isSetting is left unchanged.
        if (closeBttProxy != null) {
            closeBttProxy(this);
            return;
        }
        if (mode == SettingMode.playScene)
        {
            // Returning to play keeps the level and sets PlayUIManager to "Show" with a 0.5 s
            // timer and isFlag set.
            CreateGameLevel.Instance.isKeep = true;
            PlayUIManager.Instance.mode = "Show";
            PlayUIManager.Instance.timer = 0.5f;
            PlayUIManager.Instance.isFlag = true;

        } else if(mode == SettingMode.startScene)
        {
            StartUIManager.Instance.isSetting = false;
            isClosing = true;
        }
        
    }

    private void SetTitleText()
    {
        CommonUIManager.Instance.titleText.SetMode(TitleMode.Section);
    }

    private void SetTitleEmpty()
    {
        CommonUIManager.Instance.titleText.SetMode(TitleMode.None);
    }


    public void OnButtonQuit()
    {
        MonoSingleton<LevelSounds>.Instance.PlayAudio("btn_click");
        // The paused panel is hidden before the proxy check, so this happens even when
        // exitBttProxy takes over.
        PausedPanel.Instance.Show(false);

        if (exitBttProxy != null) {
            exitBttProxy(this);
            return;
        }

        MonoSingleton<WordsManager>.Instance.isLock = true;

        Glb<SndMgr>.Inst.changeBgm("map", true, false, false);
        
        SetTitleText();

        CommonUIManager.Instance.setBtt.SettingMode = SettingMode.startScene;

        PlayUIManager.Instance.onDisableAni();

        PlayUIManager.Instance.isEsc = false;

        CommonUIManager.Instance.EnterStatus(CommonUIStatus.Return);

        PlayUIManager.Instance.bottle.Hide();

        // Input stays blocked for `duration` seconds, until the delayed callback turns it back on
        // and swaps the play UI for the level UI.
        UIEventSystem.EnableInput = false;

        Function.delayCall(() => {
            UIEventSystem.EnableInput = true;

            LevelUIManager.Instance.mode = "Quit";

            PlayUIManager.Instance.gameObject.SetActive(false);

            LevelUIManager.Instance.gameObject.SetActive(true);
        }, duration);

    }

    /// <summary>
    /// On: a white icon with the stop line hidden. Off: the icon tinted black at alpha 127 of 255,
    /// roughly half opacity, with the stop line shown.
    /// </summary>
    public void SetMusicButton(bool isActive)
    {
        if (isActive) {
            MusicButton.transform.Find("MusicImage").GetComponent<Image>().color = Color.white;
            MusicButton.transform.Find("StopLineImage").gameObject.SetActive(false);
        } else {
            MusicButton.transform.Find("MusicImage").GetComponent<Image>().color = new Color32(0, 0, 0, 127);
            MusicButton.transform.Find("StopLineImage").gameObject.SetActive(true);
        }
    }


    public void OnButtonMusic()
    {
        MonoSingleton<LevelSounds>.Instance.PlayAudio("btn_click");
        // The flag is flipped first and the new value is then passed to setIsMusicOpen, so the
        // stored setting, the icon and the background music all follow the toggled state.
        MonoSingleton<SoundManger>.Instance.IsMusicOpen = !MonoSingleton<SoundManger>.Instance.IsMusicOpen;
        MonoSingleton<SoundManger>.Instance.setIsMusicOpen(MonoSingleton<SoundManger>.Instance.IsMusicOpen, false);
        SetMusicButton(MonoSingleton<SoundManger>.Instance.IsMusicOpen);

        if (MonoSingleton<SoundManger>.Instance.IsMusicOpen) {
            // The in-game handler restarts the "game" track. OnButtonMusicMap is the same except
            // that it uses the "map" track.
            Glb<SndMgr>.Inst.changeBgm("game", true, true, false);
        }
        else {
            Glb<SndMgr>.Inst.stopBgm(true);
        }
    }

    public void OnButtonMusicMap()
    {
        MonoSingleton<LevelSounds>.Instance.PlayAudio("btn_click");
        MonoSingleton<SoundManger>.Instance.IsMusicOpen = !MonoSingleton<SoundManger>.Instance.IsMusicOpen;
        MonoSingleton<SoundManger>.Instance.setIsMusicOpen(MonoSingleton<SoundManger>.Instance.IsMusicOpen, false);
        SetMusicButton(MonoSingleton<SoundManger>.Instance.IsMusicOpen);
        if (MonoSingleton<SoundManger>.Instance.IsMusicOpen) {
            Glb<SndMgr>.Inst.changeBgm("map", true, false, false);
        }
        else {
            Glb<SndMgr>.Inst.stopBgm(true);
        }
    }

    private void SetAudioButton(bool isActive)
    {
        if (isActive) {
            AudioButton.transform.Find("AudioImage").GetComponent<Image>().color = Color.white;
            AudioButton.transform.Find("StopLineImage").gameObject.SetActive(false);
        } else {
            AudioButton.transform.Find("AudioImage").GetComponent<Image>().color = new Color32(0, 0, 0, 127);
            AudioButton.transform.Find("StopLineImage").gameObject.SetActive(true);
        }
    }

    public void OnButtonAudio()
    {
        // Unlike the music handlers, this one flips the setting before playing the click sound,
        // not after.
        MonoSingleton<SoundManger>.Instance.IsAudioOpen = !MonoSingleton<SoundManger>.Instance.IsAudioOpen;
        MonoSingleton<SoundManger>.Instance.setIsAudioOpen(MonoSingleton<SoundManger>.Instance.IsAudioOpen, false);
        MonoSingleton<LevelSounds>.Instance.PlayAudio("btn_click");
        SetAudioButton(MonoSingleton<SoundManger>.Instance.IsAudioOpen);
    }


    public void OnButtonGoHome()
    {
        // Sound, background music, title, the CommonUIManager setting mode, the background move
        // and hiding the paused panel all happen before the proxy check, so they run even when
        // homeBttProxy is set.
        MonoSingleton<LevelSounds>.Instance.PlayAudio("btn_click");

        MonoSingleton<WordsManager>.Instance.isLock = true;

        Glb<SndMgr>.Inst.changeBgm("map", true, false, false);
        
        SetTitleEmpty();

        CommonUIManager.Instance.setBtt.SettingMode = SettingMode.startScene;

        CommonUIManager.Instance.BgHideMove(0.5f);

        PausedPanel.Instance.Show(false);


        if (homeBttProxy != null) {
            homeBttProxy(this);
            return;
        }

        PlayUIManager.Instance.onDisableAni();

        PlayUIManager.Instance.isEsc = false;

        PlayUIManager.Instance.Hide();

        PlayUIManager.Instance.bottle.Hide();

        // After `duration` seconds the play UI is deactivated, the start UI is activated and the
        // start button group animates in.
        Function.delayCall(() => {
            PlayUIManager.Instance.gameObject.SetActive(false);

            StartUIManager.Instance.gameObject.SetActive(true);

            Aux_BtnAni.grpIn("StartButton", null);
        }, duration);
    }

    public void OnButtonThemes()
    {
        // Unlike the other handlers, this one plays no click sound. The isThemes flag it sets
        // stops Update from closing the panel on Escape.
        ThemesUIManager.Instance.Show(true);
        Aux_BtnAni.grpIn("ThemesButton", null);
        ThemesUIManager.Instance.isThemes = true;
    }

    public void RateButtonClick()
    {
        MonoSingleton<LevelSounds>.Instance.PlayAudio("btn_click");
        // Opens SDKInfo.CONTACTURL in the platform's URL handler.
        Application.OpenURL(SDKInfo.CONTACTURL);
    }

    public void ShareInfomation()
    {
        MonoSingleton<LevelSounds>.Instance.PlayAudio("btn_click");
        // Shares a capture region covering the full screen, taken through the main camera.
        SDKManager.GetInstance().Share(Camera.main, new Rect(0, 0, Screen.width, Screen.height));
    }
}
