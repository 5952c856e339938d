/*
 * Recolors a UI Text for the current theme and registers it in ThemesUIGamePlay.TextImages so
 * later switches recolor it; any state but Easter gets CheeseColor.
 */
using UnityEngine;
using UnityEngine.UI;

public class TextThemes : MonoBehaviour {

	public Color32 CheeseColor;
	public Color32 EasterColor;

	// Use this for initialization
	void Start () {
		MonoSingleton<ThemesUIGamePlay>.Instance.TextImages.Add (gameObject);
		ExcuteThemes ();
	}
	

	public void ExcuteThemes()
	{
		if (MonoSingleton<GameData>.Instance.Themes.ThemesState == ThemesState.Easter) {
			GetComponent<Text>().color = EasterColor;
		}
		else
		{
			GetComponent<Text>().color = CheeseColor;
		}
	}
}
