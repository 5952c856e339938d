/*
 * Runs the start screen's play button once per lock, fades the button, flower and label over
 * delayTimer seconds, hides the logo and initializes level data. After the same delay it turns off
 * the start UI and turns on the play UI. The sibling StartUIManager's isLock flag is the only
 * guard against repeat clicks. The method also switches the shared settings button to play-scene
 * mode and makes the level creator start in the current mode.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class PlayButtonUIManager : MonoBehaviour
{
    /// <summary>
    /// Used both as the fade length and as the delay before the UI swap, so the start screen is
    /// disabled just as the fades reach zero.
    /// </summary>
    private float delayTimer = 0.5f;

    public void OnPlayButtonClick()
    {
        // isLock is set below and never cleared in this method, so every later click is ignored
        // until other code resets it.
        if(GetComponent<StartUIManager>().isLock) {
            return;
        }
        GetComponent<StartUIManager>().isLock = true;
        MonoSingleton<LevelSounds>.Instance.PlayAudio("btn_click");
        Glb<SndMgr>.Inst.changeBgm("game", true, true);//关卡界面播放背景音乐

        Aux_BtnAni.grpOut("StartButton");
        GameObject playButtonUI = transform.Find("PlayButton").gameObject;
        
        // "PlayButton" is looked up twice: first as a child of this object, then as a child of
        // that child, and the Image and Text sit on the inner one.
        playButtonUI.transform.Find("PlayButton").GetComponent<Image>().DOFade(0, delayTimer);

        playButtonUI.transform.Find("flowerImage").GetComponent<Image>().DOFade(0, delayTimer);

        playButtonUI.transform.Find("PlayButton").Find("Text").GetComponent<Text>().DOFade(0, delayTimer);

        GetComponent<StartUIManager>().HideLogo();

        MonoSingleton<GameData>.Instance.InitLevelData();
        // The swap is delayed so the fades above are visible before the start UI is deactivated.
        Function.delayCall(() =>
        {
            StartUIManager.Instance.gameObject.SetActive(false);
            PlayUIManager.Instance.gameObject.SetActive(true);
        }, delayTimer);

        CommonUIManager.Instance.setBtt.SettingMode = SettingMode.playScene;
        CommonUIManager.Instance.EnterStatus(CommonUIStatus.Setting);

        //进入游戏时使用当前模式
        CreateGameLevel.Instance.mode= StartingMode.Current;
    }
}
