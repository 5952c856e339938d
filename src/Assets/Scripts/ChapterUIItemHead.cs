/*
 * Fills a chapter header with the collection image, name and letter count from GameData. It colors
 * the header as finished or not by comparing its index with the solved level's chapter index.
 * PlayClearAni refreshes the header and then runs a DOTween pop of the clear badge: it fades in,
 * rises 32 units along clearAniCurve, grows to 1.3 and shrinks back to 0.8. Refresh does nothing
 * until SetChapter has been called, because the index starts at -1.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class ChapterUIItemHead : MonoBehaviour {
	public Image clearImg;
	public Image headBgImg;
	public Image clipImg;

	public Image collectBg;
	public Image collectImg;
	public Image collectTxtBg;

	public Text collectTxt;
	public Text chapterNameTxt;
	public Text chapterLetterTxt;

	public AnimationCurve clearAniCurve;

	[Header("solved：完成后颜色，not：未完成颜色")]
	public Color collectBgSolvedColor = new Color32 (177, 245, 26, 255);
	public Color collectBgNotColor = new Color32 (218, 197, 150, 255);
	public Color collectImgSolvedColor = Color.white;
	public Color collectImgNotColor = new Color32 (0, 0, 0, 127);
	public Color collectTxtBgSolvedColor = new Color32 (28, 161, 67, 255);
	public Color collectTxtBgNotColor = new Color32 (153, 142, 113, 255);
	public Color collectTxtSolvedColor = new Color32 (251, 254, 32, 255);
	public Color collectTxtNotColor = new Color32 (215, 200, 161, 255);

	private int _chapterIndex = -1;
	public int ChapterIndex {
		get {
			return _chapterIndex;
		}
	}
	public void SetChapter(int chapterIndex) {
		_chapterIndex = chapterIndex;

		Refresh ();
	}
	public void Refresh() {
		if (_chapterIndex < 0)
			return;
		RuntimeChapterDomain rcd = MonoSingleton<GameData>.Instance.runtimeChapters[_chapterIndex];
		collectImg.sprite = rcd.chapter.collectionImage;
		chapterNameTxt.text = rcd.chapter.ChapterName;
		chapterLetterTxt.text = string.Format ("{0} {1}", rcd.chapter.letterCount, "Letters");

		// A chapter counts as finished only once the solved level has moved into a later chapter,
		// so the chapter being played stays in the unfinished colors.
		ShowAs(_chapterIndex < MonoSingleton<GameData>.Instance.solvedLevel.ChapterIndex);
	}
	/// <summary>
	/// Swaps every color between its Solved and Not field and shows the clear badge only when
	/// finished. It does not read GameData, so a caller can force a look that differs from saved
	/// progress until the next Refresh.
	/// </summary>
	public void ShowAs(bool Finish) {
		if (Finish) {
			collectImg.color = collectImgSolvedColor;
			collectBg.color = collectBgSolvedColor;
			clearImg.gameObject.SetActive (true);
			collectTxt.color = collectTxtSolvedColor;
			collectTxtBg.color = collectTxtBgSolvedColor;
		}
		else {
			collectImg.color = collectImgNotColor;
			collectBg.color = collectBgNotColor;
			clearImg.gameObject.SetActive (false);
			collectTxt.color = collectTxtNotColor;
			collectTxtBg.color = collectTxtBgNotColor;
		}
	}
	public void PlayClearAni() {
		Refresh ();
		if (_chapterIndex < MonoSingleton<GameData>.Instance.solvedLevel.ChapterIndex)
			clearImg.gameObject.SetActive (true);
		else
			clearImg.gameObject.SetActive (false);
		// The scale starts at zero so the badge grows from nothing when the coroutine's tweens
		// begin.
		clearImg.transform.localScale = new Vector3 (0, 0, 0);
		StartCoroutine (DoPlayClearAni ());
	}
	IEnumerator DoPlayClearAni() {
		clearImg.SetNativeSize ();
		clearImg.transform.localScale = Vector3.zero;
		Color color = clearImg.color;
		color.a = 0f;
		clearImg.color = color;
		clearImg.DOFade(1f, 0.3f);

		RectTransform rt = (RectTransform)clearImg.transform;
		Vector3 m_pos = new Vector3(rt.anchoredPosition.x, rt.anchoredPosition.y);
		// The rise is relative to the badge's current anchored position, so each replay moves it
		// another 32 units up from wherever the last one ended.
		rt.DOAnchorPosY(m_pos.y+32, 0.6f, false).SetEase(clearAniCurve);
		rt.DOScale (1.3f, 0.15f).SetEase(Ease.OutSine);

		// The wait matches the 0.15 s grow tween, so the shrink to 0.8 starts as that tween ends,
		// while the 0.6 s rise and 0.3 s fade keep running.
		yield return new WaitForSeconds (0.15f);

		rt.DOScale (0.8f, 0.18f).SetEase(Ease.InSine);
	}
	#region debug

	public bool debug;
	public int debugChapterIndex;

	void Update () {
		if (debug) {
			debug = false;
			SetChapter(debugChapterIndex);
		}
	}
	#endregion
}
