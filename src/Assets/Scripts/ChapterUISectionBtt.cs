/*
 * One section button in a chapter list. It derives a status from the solved level in GameData,
 * styles itself to match, and reports clicks through onClick. Status 0 disables the Button and is
 * ignored by the pointer handler, while 1 and 2 enable it. ShowHintAni plays a Spine hint on the
 * flag and fades the colors from the current look to the refreshed one.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using Spine.Unity;
using UnityEngine.EventSystems;

public class ChapterUISectionBtt : MonoBehaviour, IPointerClickHandler {
	public Action<ChapterUISectionBtt> onClick;

	public Image bg;
	public Text nameTxt;
	public Image flagImg;

	public Sprite sovledFlag;
	public Sprite lockFlag;
	public Sprite noSovledFlag;

	public Color bgLockedColor = new Color32 (191, 180, 151, 255);
	public Color bgSovledColor = new Color32 (156, 202, 53, 255);
	public Color nameTxtSolvedColor = new Color32 (28, 161, 67, 255);
	public Color nameTxtNotSolvedColor = new Color32 (153, 144, 121, 255);

	private int _chapterIndex = -1;
	public int ChapterIndex {
		get {
			return _chapterIndex;
		}
	}
	private int _sectionIndex;
	public int SectionIndex {
		get {
			return _sectionIndex;
		}
	}
	public void SetSection(int chapterIndex, int sectionIndex) {
		_chapterIndex = chapterIndex;
		_sectionIndex = sectionIndex;

		Refresh ();
	}
	void IPointerClickHandler.OnPointerClick (PointerEventData eventData) {
		// Checks _status from the last Refresh rather than the Button's enabled flag, so a look
		// forced with ShowAs does not change whether clicks go through.
		if(_status!=0 && onClick!=null) {
			MonoSingleton<LevelSounds>.Instance.PlayAudio ("btn_click");
			onClick (this);
		}
	}

	private int _status;
	private Button _btt;
	private Button Btt {
		get {
			if (_btt == null) {
				_btt = GetComponent<Button> ();
			}
			return _btt;
		}
	}

	public void Refresh() {
		if (_chapterIndex < 0)
			return;
		nameTxt.text = MonoSingleton<GameData>.Instance.runtimeChapters [_chapterIndex].sections [_sectionIndex].sectionName;
		
		// The status is 2 for any section in an earlier chapter or earlier in the solved chapter,
		// 1 for exactly the solved section, and 0 for everything after. With the solved level at
		// chapter 1 section 2, (1,1) is 2, (1,2) is 1, and (1,3) and (2,0) are 0.
		int status = 0;
		if (_chapterIndex < MonoSingleton<GameData>.Instance.solvedLevel.ChapterIndex) {
			status = 2;	
		}
		else if(_chapterIndex == MonoSingleton<GameData>.Instance.solvedLevel.ChapterIndex){
			if(_sectionIndex < MonoSingleton<GameData>.Instance.solvedLevel.SectionIndex) {
				status = 2;
			}
			else if(_sectionIndex == MonoSingleton<GameData>.Instance.solvedLevel.SectionIndex) {
				status = 1;
			}
		}
		_status = status;
		ShowAs (status);
	}
	public void ShowAs(int status /* 0 已锁 1 可解 2 已解 */) {
		switch (status) {
		case 0:
			bg.color = bgLockedColor;
			flagImg.sprite = lockFlag;
			nameTxt.color = nameTxtNotSolvedColor;
			Btt.enabled = false;
			break;
		case 1:
			bg.color = bgSovledColor;
			flagImg.sprite = noSovledFlag;
			nameTxt.color = nameTxtSolvedColor;
			Btt.enabled = true;
			break;
		// Any value other than 0 and 1 takes the solved look.
		default:
			bg.color = bgSovledColor;
			flagImg.sprite = sovledFlag;
			nameTxt.color = nameTxtSolvedColor;
			Btt.enabled = true;
			break;
		}
		// The flag image takes the native size of whichever sprite was just assigned.
		flagImg.SetNativeSize ();

	}
	public void ShowHintAni() {
		// The hint object is parented to the flag, centered on it at half scale, and plays the
		// "RC" track once without looping.
		GameObject go = Instantiate ((GameObject)ResourceManager.LoadObject ("Prefab", "HintAnimation"));
		go.transform.SetParent (flagImg.transform);
		go.transform.localPosition = Vector3.zero;
		go.transform.localScale = new Vector3 (0.5f, 0.5f, 1);
		SkeletonAnimation ani = go.GetComponent<SkeletonAnimation> ();
		ani.AnimationState.SetAnimation (0, "RC", false);

		// Colors are captured before Refresh and restored after it, so the 3 s tweens run from the
		// old look to the new one. The flag sprite and Button state switch at once.
		Color startNameColor = nameTxt.color;
		Color startBgColor = bg.color;

		Refresh();

		Color endBgColor = bg.color;
		Color endNameColor = nameTxt.color;

		bg.color = startBgColor;
		nameTxt.color = startNameColor;

		bg.DOColor (endBgColor, 3);
		nameTxt.DOColor(endNameColor, 3);
	}
}
