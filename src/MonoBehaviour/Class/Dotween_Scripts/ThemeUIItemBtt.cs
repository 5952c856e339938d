/*
 * Builds one selectable row of the theme menu. SetWord spells the theme name as ThemeUIItemWord
 * tiles cloned from wordPre, HighLight shows or hides the frame, and Click forwards to onClick,
 * which ThemesUIManager sets to its selection handler.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ThemeUIItemBtt : MonoBehaviour {

	public System.Action<ThemeUIItemBtt> onClick;
	public ThemeUIItemWord wordPre;

	public bool debug;
	public string debugWord;
	[ThemesType]
	public int debugTheme;

	public RectTransform contentRoot;
	public Image frame;

	private int _themeType;
	public int ThemeType
	{
		get{
			return _themeType;
		}
	}
	public float wordSize = 85;
	private List<GameObject> _nowABCs = new List<GameObject>();

	// Use this for initialization
	void Start () {
		wordPre.gameObject.SetActive (false);
	}

	public void SetWord(int themeType,string word)
	{
		_themeType = themeType;
		// Old tiles are destroyed before new ones are built, so repeated calls don't stack
		// letters.
		for(int i =0; i<_nowABCs.Count; i++)
		{
			Destroy (_nowABCs [i]);
		}
		_nowABCs.Clear ();

		int length = word.Length;
		// The content root is one square per character, so "EASTER" at wordSize 85 gives 510x85.
		float sizeX = wordSize * length;
		contentRoot.sizeDelta = new Vector2 (sizeX, wordSize);
		for (int i = 0; i < length; i++) {
			string chr = word.Substring (i, 1);
			ThemeUIItemWord wordItem = GameObject.Instantiate (wordPre, this.contentRoot);
			RectTransform tran = (RectTransform)wordItem.transform;
			tran.sizeDelta = new Vector2 (wordSize, wordSize);
			tran.localScale = Vector3.one;
			tran.anchoredPosition3D = Vector3.zero;
			wordItem.SetABC (themeType,chr.ToUpper ());
			// Start deactivates the template, so each clone has to be activated explicitly.
			wordItem.gameObject.SetActive (true);
			_nowABCs.Add (wordItem.gameObject);
		}
	}

	public void HighLight(bool value)
	{
		Color color = frame.color;
		if (value) {
			color.a = 1f;
		} else {
			color.a = 0f;
		}
		frame.color = color;
	}

	// Update is called once per frame
	void Update () {
		// This is an inspector toggle: it runs SetWord once with the debug values and then clears
		// itself.
		if (debug) {
			debug = false;
			SetWord (debugTheme, debugWord);
		}
	}

	public void Click()
	{
		if (onClick != null) {
			onClick (this);
		}
	}
}
