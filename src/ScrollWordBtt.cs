/*
 * Controls a start-screen button that appears only when scroll-word play is available, per the
 * stored refresh date and remaining count. While the button is visible, its Spine animation
 * replays every five seconds; while hidden, availability is rechecked at that pace. A click hides
 * the start UI, opens the scroll-word panel after a short delay, and routes the pause menu's exit
 * and home buttons back to the start screen.
 */
using UnityEngine;
using Spine.Unity;

public class ScrollWordBtt : MonoBehaviour {
    public GameObject bttRoot;
    public SkeletonAnimation bttAni;

    /// <summary>
    /// Seconds between the click and swapping the start UI for the panel.
    /// </summary>
    float delayTimer = 0.5f;
    string bttAniName = "animation";
    float _nextAniTime = 0f;

    void OnEnable() {
        _nextAniTime = Time.time + 5f;
        RefreshBtt();
    }

    public void OnButtonClick() {
        MonoSingleton<LevelSounds>.Instance.PlayAudio("btn_click");
        Glb<SndMgr>.Inst.changeBgm("game", true, true, false);
        StartUIManager.Instance.HideLogo();
        // Input stays blocked until the delayed callback restores it, so the button can't be
        // clicked again mid-transition.
        UIEventSystem.EnableInput = false;

        Function.delayCall(() => {
            StartUIManager.Instance.gameObject.SetActive(false);
            UIScrollWordPanel.Instance.Show();
            UIEventSystem.EnableInput = true;
        }, delayTimer);

        CommonUIManager.Instance.setBtt.SettingMode = SettingMode.playScene;
        CommonUIManager.Instance.EnterStatus(CommonUIStatus.Setting);
        PausedUIManager pausedUIManager = PausedPanel.Instance.UIManager;
        // Exit and home share OnExit; close is given an empty handler.
        pausedUIManager.exitBttProxy = OnExit;
        pausedUIManager.closeBttProxy = OnClose;
        pausedUIManager.homeBttProxy = OnExit;
    }

    private void OnExit(PausedUIManager uiManager) {
        UIScrollWordPanel.Instance.Exit(() => {
            // Proxies are cleared only after the panel's exit finishes, restoring default
            // pause-menu behaviour.
            uiManager.exitBttProxy = null;
            uiManager.closeBttProxy = null;
            uiManager.homeBttProxy = null;
            uiManager.mode = SettingMode.startScene;

            CommonUIManager.Instance.setBtt.SettingMode = SettingMode.startScene;
            StartUIManager.Instance.gameObject.SetActive(true);
        });
    }

    private void OnClose(PausedUIManager uiManager) {
    }

    void Update() {
        if (_nextAniTime < Time.time) {
            _nextAniTime = Time.time + 5f;
            if (bttRoot.activeSelf == true) {
                bttAni.AnimationState.SetAnimation(0, bttAniName, false);
            }
            else {
                RefreshBtt();
            }
        }
    }

    void RefreshBtt() {
        var _nowTime = System.DateTime.Now;
        var _lastTime = DateUtil.ParseDateTimeOrNow(ScrollWordData.Data.lastRefreshDate);
        var _dTime = _nowTime - _lastTime;
        var _show = false;
        // Example: refreshInterval 24, last refresh 2 hours ago, nowCount 0 gives hidden; nowCount
        // 3 gives shown. A future refresh date gives negative seconds, so the button stays hidden.
        if (_dTime.TotalHours > ScrollWordConfig.Instance.refreshInterval) {
            _show = true;
        }
        else if (_dTime.TotalSeconds > 0 && ScrollWordData.Data.nowCount > 0) {
            _show = true;
        }
        bttRoot.SetActive(_show);
    }
}
