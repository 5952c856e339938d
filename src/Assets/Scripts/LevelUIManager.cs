/*
 * Shows the level list of the current section. Each OnEnable points the shared return button at
 * level mode, rebuilds one button per playable level, and either slides the list in from x 880
 * after 0.3 s or, when mode is "Quit", places it at 0 at once. Choosing a level plays a click and
 * the game music and stores the level in GameData. It then slides the list out to -880 and, after
 * the slide, hides this canvas and shows the play canvas, and it switches the settings button to
 * its in-level mode.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class LevelUIManager : MonoBehaviour {
	private static LevelUIManager _instance;

	public static LevelUIManager Instance {
		get {
			if (_instance == null) {
				_instance = FindObjectOfType<LevelUIManager> ();
				if (_instance == null) {
					_instance = Instantiate<LevelUIManager> (ResourceManager.LoadMono<LevelUIManager> ("Prefab/Canvas", ConstConfig.LevelCanvas));
					_instance.gameObject.SetActive (false);
				}
			}
			return _instance;
		}
	}

	public string mode = string.Empty; // Quit: 从关卡返回
	public GameObject levelScrollRect;
	public RectTransform content;
	public AnimationCurve showCurve;
	public AnimationCurve hideCurve;
	public float levelHeight = 120;
	float duration = 0.5f;

	List<GameObject> _levelButtons = new List<GameObject>();

	void Awake () {
		if (_instance == null) {
			_instance = this;
		}
		GetComponent<Canvas>().worldCamera = Camera.main;
	}

	void OnEnable () {
		CommonUIManager.Instance.returnBtt.ReturnMode = ReturnMode.LevelMode;
		if (levelScrollRect == null) {
			levelScrollRect = transform.Find (ConstConfig.LevelScrollRect).gameObject;
		}
		CreateLevels ();

		RectTransform rt = levelScrollRect.GetComponent<RectTransform> ();
		// Returning from a level skips the slide-in and shows the list in place.
		if (mode == "Quit") {
			rt.anchoredPosition = new Vector2 (0, rt.anchoredPosition.y);
		}
		else {
			rt.anchoredPosition = new Vector2 (880, rt.anchoredPosition.y);
			Function.delayCall (delegate {
				rt.DOAnchorPosX (0, duration, false).SetEase (showCurve);
			}, 0.3f);
		}
	}

	//当前小节的关卡，未通关的小节只到已解锁的那一关
	void CreateLevels () {
		// Buttons from the previous enable are destroyed first, so re-entering the list never
		// stacks duplicates.
		for (int i = 0; i < _levelButtons.Count; i++) {
			Destroy (_levelButtons [i]);
		}
		_levelButtons.Clear ();

		GameData gameData = MonoSingleton<GameData>.Instance;
		int count = gameData.runtimeChapters [gameData.ChapterIndex].sections [gameData.SectionIndex].lvs.Count;
		if (gameData.ChapterIndex == gameData.solvedLevel.ChapterIndex && gameData.SectionIndex == gameData.solvedLevel.SectionIndex) {
			// In the section that holds the furthest solved level, only levels up to it appear:
			// LevelIndex 4 gives 5 buttons, 0 to 4.
			count = gameData.solvedLevel.LevelIndex + 1;
		}

		GameObject levelButtonPre = (GameObject)ResourceManager.LoadObject ("Prefab", ConstConfig.LevelButton);
		for (int i = 0; i < count; i++) {
			// A per-iteration copy, so each button's listener keeps its own index.
			int levelIndex = i;
			GameObject go = Instantiate<GameObject> (levelButtonPre, content);
			((RectTransform)go.transform).anchoredPosition = new Vector2 (0, -levelHeight * i);
			// Labels are 1-based: index 0 reads SectionName followed by "-1".
			go.transform.Find (ConstConfig.LevelText).GetComponent<Text> ().text = gameData.SectionName + "-" + (i + 1);
			go.GetComponent<Button> ().onClick.AddListener (delegate {
				OnSelectLevel (levelIndex);
			});
			_levelButtons.Add (go);
		}
		// The content height covers every button so the scroll range reaches them all: 5 buttons
		// of 120 make 600.
		content.sizeDelta = new Vector2 (content.sizeDelta.x, levelHeight * count);
	}

	void OnSelectLevel (int levelIndex) {
		MonoSingleton<LevelSounds>.Instance.PlayAudio ("btn_click");
		Glb<SndMgr>.Inst.changeBgm ("game", true, true);

		GameData gameData = MonoSingleton<GameData>.Instance;
		gameData.SetCurrentLv (gameData.ChapterIndex, gameData.SectionIndex, levelIndex);

		levelScrollRect.GetComponent<RectTransform> ().DOAnchorPosX (-880, duration, false).SetEase (hideCurve);
		// The delay equals the slide duration, so the canvas swap happens when the list has left
		// the screen.
		Function.delayCall (delegate {
			gameObject.SetActive (false);
			PlayUIManager.Instance.gameObject.SetActive (true);
		}, duration);

		CommonUIManager.Instance.setBtt.SettingMode = SettingMode.playScene;
		CommonUIManager.Instance.EnterStatus (CommonUIStatus.Setting);
		CreateGameLevel.Instance.mode = StartingMode.Current;
	}
}
