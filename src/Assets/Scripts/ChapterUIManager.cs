/*
 * Provides the single chapter canvas in one of three ways: it finds an existing canvas, loads the
 * prefab synchronously, or preloads it asynchronously. On enable it slides its scroll rect in from
 * the left, and on Escape it slides the scroll rect out and returns to the start screen. isMoving
 * blocks the Escape handler during a slide. OnEnable sets isMoving, and only the completion of the
 * delayed show tween clears it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class ChapterUIManager : MonoBehaviour {
	private static ChapterUIManager _instance;
	public GameObject chapterScrollRect;
	public AnimationCurve showCurve;
	public AnimationCurve hideCurve;
	private ChapterGrid _chapGrid;
	float duration = 0.5f;

	public static ChapterUIManager Instance {
		get {
			if (_instance == null) {
				_instance = FindObjectOfType<ChapterUIManager> ();
				if (_instance == null) {
					// Instances created from the prefab start inactive, and the caller decides
					// when to show them.
					_instance = Instantiate<ChapterUIManager> (ResourceManager.LoadMono<ChapterUIManager> ("Prefab/Canvas", "ChapterCanvas"));
					_instance.gameObject.SetActive (false);
				}
			}
			return _instance;
		}
	}
	public static IEnumerator AsyPreLoad() {
		if (_instance == null) {
			bool wait = true;
			string path = "Prefab/Canvas/" + "ChapterCanvas";
			AsynResourceLoader.Instance.Load<ChapterUIManager> (path, delegate(ChapterUIManager obj) {
				if (_instance == null) {
					_instance = Instantiate<ChapterUIManager> (obj);
					_instance.gameObject.SetActive (false);
				}
				wait = false;
			});
			// The coroutine yields every frame until the loader's callback fires, so a caller that
			// yields on it finds _instance set afterward.
			while (wait) {
				yield return null;
			}
		}
	}
	void Awake () {
		if (_instance == null) {
			_instance = this;
			Initialize ();
		}
	}
	public ChapterGrid ChapGrid {
		get {
			if (_chapGrid == null) {
				_chapGrid = GetComponentInChildren<ChapterGrid> ();
			}
			return _chapGrid;
		}
	}

	private bool isMoving = true;
	private void Initialize () {
		isMoving = true;
		GetComponent<Canvas>().worldCamera = Camera.main;
	}

	void Update () {
		if (Input.GetKeyDown (KeyCode.Escape) && UIEventSystem.EnableInput) {
			// The 0.65 s time lock stops repeated Escape presses from firing the return again. The
			// other checks keep it from acting while the coin shop, collection or theme-clear
			// screen is up.
			if (!isMoving && !Common_Expand.isTimeLock("returnButtonClick", 0.65f) && !CoinShop.Instance.gameObject.activeSelf
				&& !CollectionUIManager.Instance.isCollection && !ThemeClearUIManager.Instance.isThemesClear) {

				isMoving = true;
				CommonUIManager.Instance.EnterStatus (CommonUIStatus.Setting);
                
                // Slides to x 865 with the hide curve. isMoving stays true until the next OnEnable
                // show completes.
                Instance.CsrMoveAnimation(865, Instance.hideCurve);

				CommonUIManager.Instance.titleText.SetMode (TitleMode.None);
				Function.delayCall (delegate {
					Instance.gameObject.SetActive (false);
					StartUIManager.Instance.gameObject.SetActive (true);
					Aux_BtnAni.grpIn("StartButton");
				}, duration);
			}
		} 
	}

	void OnEnable () {	
		isMoving = true;
		if (chapterScrollRect == null) {
			chapterScrollRect = transform.Find ("ChapterScrollRect").gameObject;
		}

		// Places the scroll rect off to the left at -880 so that CsrMoveAni can slide it to x 0.
		chapterScrollRect.GetComponent<RectTransform> ().anchoredPosition = new Vector2 (-880, -763);
		CsrMoveAni (0, showCurve);
		CommonUIManager.Instance.returnBtt.ReturnMode = ReturnMode.ChapterMode;
	}
	public void CsrMoveAni(float x, AnimationCurve curve) {
		// The slide starts after 0.3 s and lasts duration (0.5 s), so Escape is ignored for about
		// 0.8 s after the canvas appears.
		Function.delayCall (delegate {
			chapterScrollRect.GetComponent<RectTransform> ().DOAnchorPosX (x, duration, false).SetEase (curve).OnComplete (delegate {
				isMoving = false;
			});
		}, 0.3f);
	}
    public void CsrMoveAnimation(float x, AnimationCurve curve)
    {
        chapterScrollRect.GetComponent<RectTransform>().DOAnchorPosX(x, duration, false).SetEase(curve);
    }
}
