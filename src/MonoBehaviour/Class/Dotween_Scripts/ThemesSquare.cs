/*
 * Themes one square from its own state field rather than GameData. ExcuteBackgournd sets a fixed
 * opaque background sprite and color, and ExcuteWord puts the matching letter sprite on the child
 * "Word" at half scale.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;


public class ThemesSquare : MonoBehaviour {

	public ThemesState state;

	public string letter;

	public List<Sprite> CheeseSprites;
	public Sprite CheeseBg;

	public List<Sprite> EasterSprites;
	public Sprite EasterBg;

	public void ExcuteThemes()
	{
		ExcuteBackgournd();
		ExcuteWord ();
	}
	
	public void ExcuteBackgournd()
	{
		if (state == ThemesState.Easter) {
			// Uses the same RGB as the Word entries in Square's color tables, but with full alpha.
			var color = new Color32 (237, 217, 50, 255);
			ExcuteBg (EasterBg, color);
		} else {
			var color = new Color32 (122, 187, 74, 255);
			ExcuteBg (CheeseBg, color);
		} 
	}
	
	public void ExcuteWord()
	{
		if (state == ThemesState.Easter) {
			ExcuteWord (EasterSprites);
		} else {
			ExcuteWord (CheeseSprites);
		} 
	}

	void ExcuteBg(Sprite sprite,Color32 color)
	{
		GetComponent<Image>().sprite = sprite;
		GetComponent<Image> ().color = color;
	}

	void ExcuteWord(List<Sprite> sprites)
	{
		// An empty letter leaves the Word child unchanged, and so does a list with no name
		// matching ignoring case. Null entries are skipped.
		if (string.IsNullOrEmpty (letter))
			return;
		var WordTra = this.transform.Find ("Word");
		foreach(Sprite sprite in sprites)
		{
			if (sprite ==null)
				continue;
			if (sprite.name.ToUpper () == letter.ToUpper ()) {
				var WordImage = WordTra.GetComponent<Image> ();
				WordImage.sprite = sprite;
				WordImage.SetNativeSize ();
				WordTra.localScale = new Vector3(0.5f,0.5f,0.5f);
				break;
			} 
		}
	}
}
