/*
 * Builds one chapter's column of section buttons from the runtime chapter data in GameData. It
 * stacks clones of a hidden template downward and resizes its own RectTransform to fit them.
 * Button clicks go out through onSectionSelect as a (chapter index, section index) pair, and
 * Refresh re-reads each button's lock state.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class ChapterUIItem : MonoBehaviour {
	public Action<int, int> onSectionSelect;
	public ChapterUIItemHead head;
	public ChapterUISectionBtt sectionBttPre;
	public float bottomPadding;
	public float topPadding = 153;
	public float sectionHeight = 100;

	List<ChapterUISectionBtt> _sections = new List<ChapterUISectionBtt>();

	// Use this for initialization
	void Start () {
		sectionBttPre.gameObject.SetActive (false);
	}
	public List<ChapterUISectionBtt> Sections {
		get {
			return _sections;
		}
	}
	public void SetChapter(int chapterIndex) {
		// The old buttons are destroyed first, so calling SetChapter again rebuilds the column
		// instead of adding to it.
		for (int i = 0; i < _sections.Count; i++) {
			Destroy (_sections[i].gameObject);
		}
		_sections.Clear ();

		_chapterIndex = chapterIndex;
		head.SetChapter (chapterIndex);

		RuntimeChapterDomain rcd = MonoSingleton<GameData>.Instance.runtimeChapters[chapterIndex];
		// Buttons go downward from topPadding, one sectionHeight apart. With the defaults and
		// three sections, they sit at -153, -253 and -353, and the height becomes 453 plus
		// bottomPadding. ChapterUIPanel reads this height right after the call.
		float y = topPadding;
		for (int i = 0; i < rcd.chapter.Sections.Count; i++) {
			ChapterUISectionBtt bttObj = Instantiate<ChapterUISectionBtt> (sectionBttPre, transform);
			bttObj.SetSection (chapterIndex, i);
			RectTransform rt = (RectTransform)bttObj.transform;
			rt.anchoredPosition = new Vector2 (0, -y);
			y += sectionHeight;
			bttObj.gameObject.SetActive (true);
			// The button reports only itself, and OnSectionOnClick adds the chapter index stored
			// by this method.
			bttObj.onClick = OnSectionOnClick;

			_sections.Add (bttObj);
		}
		y += bottomPadding;
		RectTransform rt2 = (RectTransform)transform;
		Vector2 sz = rt2.sizeDelta;
		sz.y = y;
		rt2.sizeDelta = sz;

	}
	void OnSectionOnClick(ChapterUISectionBtt btt) {
		if(onSectionSelect!=null)
			onSectionSelect(_chapterIndex, btt.SectionIndex);		
	}
	public void Refresh() {
		for (int i = 0; i < _sections.Count; i++) {
			_sections [i].Refresh ();
		}
	}
	private int _chapterIndex;



	#region debug

	public bool debug;
	public int debugChapterIndex;
	// Update is called once per frame
	void Update () {
		if (debug) {
			debug = false;
			SetChapter (debugChapterIndex);
		}
	}
	#endregion
}
