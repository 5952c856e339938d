/*
 * Opens the pause panel during play or the settings panel on the start screen, chosen by
 * SettingMode, after a click sound.
 */
using UnityEngine;

public class SettingsButton : ABaseBttController {

	public SettingMode SettingMode = SettingMode.startScene;
	private void Awake()
	{
		// Awake overwrites any Inspector value, so every instance starts in start-screen mode
		// until other code switches it to playScene.
		SettingMode = SettingMode.startScene;
	}

	public void OnButtonClick()
	{
		MonoSingleton<LevelSounds>.Instance.PlayAudio ("btn_click");
		if (SettingMode == SettingMode.playScene) {
			CreateGameLevel.Instance.isKeep=false;
			PlayUIManager.Instance.mode="Close";
			PlayUIManager.Instance.timer=0;
			PlayUIManager.Instance.isFlag=true;
			PausedPanel.Instance.UIManager.mode=SettingMode.playScene;
			UIMovement.GetInstance().UI_MyMoveIn(PausedPanel.Instance.Scaler);
			Aux_BtnAni.grpIn("PausedButton");
		}
		else if (SettingMode == SettingMode.startScene) {
			UIMovement.GetInstance().UI_MyMoveIn(SettingUIPanel.Instance.Scaler);
			Aux_BtnAni.grpIn("SettingButton");
			SettingUIPanel.Instance.UIManager.mode=SettingMode.startScene;
			StartUIManager.Instance.isSetting=true;
		}
	}

}
