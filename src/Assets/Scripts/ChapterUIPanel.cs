/*
 * Builds the scrollable chapter list once in Awake: one ChapterUIItem per runtime chapter,
 * followed by a coming-soon block. A section click is written into GameData before the panel opens
 * the level screen. The panel slides horizontally with DOTween, and _showing stays true while a
 * slide is running, so clicks are ignored during it. Each enable refreshes the list and scrolls to
 * the current chapter. The exception is after a ReadyShowFinish method: those set autoRefresh to
 * false so the before-state they draw survives that one enable, and OnEnable then sets it back to
 * true.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class ChapterUIPanel : MonoBehaviour {
	private static ChapterUIPanel _instance;

	public static ChapterUIPanel Instance {
		get {
			if (_instance == null) {
				_instance = FindObjectOfType<ChapterUIPanel> ();
				if (_instance == null) {
					// A panel loaded from the prefab starts inactive.
					_instance = Instantiate<ChapterUIPanel>(ResourceManager.LoadMono<ChapterUIPanel>("Prefab/Canvas", "ChapterUIPanel"));
					_instance.gameObject.SetActive (false);
				}
			}
			return _instance;
		}
	}
	public static IEnumerator AsyPreLoad() {
		yield return null;
		if (_instance == null) {
			bool wait = true;
			string path = "Prefab/Canvas/" + "ChapterUIPanel";
			AsynResourceLoader.Instance.Load<ChapterUIPanel> (path, delegate(ChapterUIPanel obj) {
				if (_instance == null) {
					_instance = Instantiate<ChapterUIPanel>(obj);
					_instance.gameObject.SetActive (false);
				}
				wait = false;
			});
			// Yields every frame until the loader callback has set _instance.
			while (wait) {
				yield return null;
			}
		}
	}

	public AnimationCurve showCurve;
	public AnimationCurve hideCurve;
	public RectTransform root;
	public RectTransform chapterRoot;
	public ChapterUIItem chapterUIItemPre;
	public float space = 20;
	public RectTransform comingSoon;

	List<ChapterUIItem> _nowChapters = new List<ChapterUIItem>();
	public List<ChapterUIItem> NowChapters {
		get {
			return _nowChapters;
		}
	}
	public float topPadding = 0;
	public float bottomPadding;

    
	[NonSerialized]
	public bool autoRefresh = true;
	void Awake () {
		GetComponent<Canvas>().worldCamera = Camera.main;
		chapterUIItemPre.gameObject.SetActive (false);
		CreateChapters ();
		// OnEnable refreshes only after this flag is set, that is, only once the chapter items
		// exist.
		_hasInit = true;
	}
	/// <summary>
	/// Plays hint animations on the section just finished and on the one just unlocked. It does
	/// nothing unless isLevelMax is true.
	/// </summary>
	public void ShowSectionBttAni() {
		int chapter = -1;
		int section = -1;
		if(CreateGameLevel.Instance.isLevelMax && !CreateGameLevel.Instance.isSectionMax) {
			// Within one chapter, the finished section is the one before the solved section. For
			// example, solved at chapter 2 section 3 animates sections 2 and 3 of chapter 2.
			chapter = MonoSingleton<GameData>.Instance.solvedLevel.ChapterIndex;
			section = MonoSingleton<GameData>.Instance.solvedLevel.SectionIndex - 1;
			ChapterUISectionBtt finishedSection = _nowChapters[chapter].Sections[section];
			finishedSection.ShowHintAni ();

			ChapterUISectionBtt unlockedSection = _nowChapters[chapter].Sections[MonoSingleton<GameData>.Instance.solvedLevel.SectionIndex];
			unlockedSection.ShowHintAni ();
		}
		else if(CreateGameLevel.Instance.isLevelMax && CreateGameLevel.Instance.isSectionMax) {
			// Crossing a chapter boundary: the finished section is the last section of the
			// previous chapter, clamped to chapter 0, and the unlocked one is at the solved
			// position.
			chapter = MonoSingleton<GameData>.Instance.solvedLevel.ChapterIndex - 1;
			if (chapter < 0)
				chapter = 0;
				section = MonoSingleton<GameData>.Instance.runtimeChapters[chapter].sections.Count - 1;
			ChapterUISectionBtt finishedSection = _nowChapters[chapter].Sections[section];
			finishedSection.ShowHintAni ();
			ChapterUISectionBtt unlockedSection = _nowChapters[MonoSingleton<GameData>.Instance.solvedLevel.ChapterIndex].Sections[MonoSingleton<GameData>.Instance.solvedLevel.SectionIndex];
			unlockedSection.ShowHintAni ();
		}
	}
	void CreateChapters() {
		for (int i = 0; i < _nowChapters.Count; i++) {
			Destroy (_nowChapters [i].gameObject);
		}
		_nowChapters.Clear ();
		float y = topPadding;
		// Each ChapterUIItem has to run SetChapter before its sizeDelta is read, because that call
		// sets its height.
		for (int i = 0; i < MonoSingleton<GameData>.Instance.runtimeChapters.Count; i++) {
			ChapterUIItem chapterItem = Instantiate<ChapterUIItem> (chapterUIItemPre, chapterRoot);
			chapterItem.SetChapter (i);
			chapterItem.gameObject.SetActive (true);
			chapterItem.onSectionSelect = OnSelectSection;
			RectTransform ct = (RectTransform)chapterItem.transform;
			ct.anchoredPosition = new Vector2 (0, -y);
			// Each chapter sits at -y, and y then grows by its height plus space. With topPadding
			// 0, space 20 and chapters 473 and 573 tall, they sit at 0 and -493, and the
			// coming-soon block sits at -1086.
			y += ct.sizeDelta.y + space;
			_nowChapters.Add (chapterItem);
		}
		comingSoon.anchoredPosition = new Vector2(0, -y);
		// The content height adds the coming-soon block, space, 20 more and bottomPadding, so
		// scrolling reaches past the last block.
		y += comingSoon.sizeDelta.y + space + 20 + bottomPadding;
		Vector2 v2 = chapterRoot.sizeDelta;
		v2.y = y;
		chapterRoot.sizeDelta = v2;
	}

	void RefreshAnchoredPos () {
		ScrollToChapter (MonoSingleton<GameData>.Instance.ChapterIndex);
	}

	public void ReadyShowFinishChapter() {
		autoRefresh = false;
		// ChapterIndex - 1 is the chapter just completed. Its header is drawn as unfinished, and
		// turning off autoRefresh stops the coming enable from redrawing it.
		NowChapters [MonoSingleton<GameData>.Instance.ChapterIndex - 1].head.ShowAs (false);
		ScrollToChapter (MonoSingleton<GameData>.Instance.ChapterIndex - 1);
		ShowFromRight (false);
	}
	public void ReadyShowFinishSection() {
		autoRefresh = false;
		int chapterIndex = MonoSingleton<GameData>.Instance.ChapterIndex;
		int sectionIndex = MonoSingleton<GameData>.Instance.SectionIndex;
		// When the current section is 0, the finished section is the last one of the previous
		// chapter. For example, chapter 3 section 0 points to chapter 2's last section.
		if(sectionIndex == 0) {
			chapterIndex--;
			sectionIndex = MonoSingleton<GameData>.Instance.runtimeChapters [chapterIndex].chapter.Sections.Count - 1;
		}
		// The finished section gets status 1 and the current one gets status 0, the look each had
		// before this progress.
		NowChapters [chapterIndex].Sections [sectionIndex].ShowAs(1);
		NowChapters [MonoSingleton<GameData>.Instance.ChapterIndex].Sections [MonoSingleton<GameData>.Instance.SectionIndex].ShowAs(0);

		ShowFromRight (false);
	}

	/// <summary>
	/// The offset is the sum of the heights plus space of all earlier chapters, so the given
	/// chapter lands at the top. topPadding is not included.
	/// </summary>
	public void ScrollToChapter(int chapterIndex) {
		float y = 0;
		for (int i = 0; i < chapterIndex; i++) {
			ChapterUIItem c = _nowChapters[i];
			RectTransform rt = (RectTransform)c.transform;
			y += rt.sizeDelta.y + space;
		}
		chapterRoot.anchoredPosition = new Vector2(0, y);
	}

	void OnSelectSection(int chapterIndex, int sectionIndex) {
		// Clicks during a slide are dropped, so a second click cannot start another level change
		// mid-animation.
		if (!_showing) {
			RuntimeChapterDomain runtimeChapterDomain = MonoSingleton<GameData>.Instance.runtimeChapters [chapterIndex];
			MonoSingleton<GameData>.Instance.ChapterIndex = chapterIndex;
			MonoSingleton<GameData>.Instance.ChapterName = runtimeChapterDomain.chapter.ChapterName;
			MonoSingleton<GameData>.Instance.SectionIndex = sectionIndex;
			RuntimeSectionDomain runtimeSectionDomain = runtimeChapterDomain.sections [sectionIndex];
			MonoSingleton<GameData>.Instance.SectionName = runtimeSectionDomain.sectionName;
			MonoSingleton<GameData>.Instance.SectionCount = runtimeChapterDomain.sections.Count;
			MonoSingleton<GameData>.Instance.LettersCount = runtimeChapterDomain.chapter.letterCount;
			CommonUIManager.Instance.titleText.SetMode (TitleMode.Section);

			HideToRight (false);
			LevelUIManager.Instance.mode = string.Empty;
			LevelUIManager.Instance.gameObject.SetActive (true);
		}
	}
	private void OnEnable () {
		CommonUIManager.Instance.returnBtt.ReturnMode = ReturnMode.ChapterMode;

		if (!_hasInit)
			return;
		if (autoRefresh){
			Refresh ();
		}
		autoRefresh = true;
	}
	public void Refresh () {
		RefreshAnchoredPos ();
		for (int i = 0; i < _nowChapters.Count; i++) {
			_nowChapters[i].Refresh ();
		}
	}
	private bool _showing;
	public void ShowFromRight(bool fromRight) {
		// Activating the object here runs OnEnable first, which is where the skipped or normal
		// refresh happens.
		gameObject.SetActive (true);
		Vector2 v = root.anchoredPosition;
		if (fromRight) {
			v.x = 880;
		}
		else {
			v.x = -880;
		}
		root.anchoredPosition = v;
		_showing = true;
		// The slide starts 0.3 s after activation and lasts 0.5 s. _showing blocks clicks for that
		// whole time.
		Function.delayCall (delegate {
			root.DOAnchorPosX (0, 0.5f, false).SetEase (showCurve).OnComplete(delegate {
				_showing = false;
			});
		}, 0.3f);
	}
	public void HideToRight(bool toRight) {
		// Does nothing when already inactive. Otherwise it deactivates the panel once the slide
		// completes.
		if (gameObject.activeSelf) {
			_showing = true;
			float to = -880;
			if (toRight) {
				to = 880;
			}
			root.DOAnchorPosX (to, 0.5f, false).SetEase (hideCurve).OnComplete(delegate {
				_showing = false;
				gameObject.SetActive(false);
			});
		}
	}

	private bool _hasInit;
	#region debug
	public bool debug;

	void Update () {
		if (debug) {
			debug = false;
			CreateChapters ();
		}
	}
	#endregion
}
