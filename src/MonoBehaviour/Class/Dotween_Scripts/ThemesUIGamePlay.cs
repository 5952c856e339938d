/*
 * Keeps registries of themed scene objects and restyles them when the theme changes. Objects add
 * themselves to the lists, as TextThemes does in Start. SwitchingThemes calls ExcuteThemes on each
 * entry, and those methods read GameData's ThemesState, so the state must be set first, as
 * ThemesUIManager.OnThemeItemSelect does. SwitchingAniThemes swaps the Spine skins of the logo,
 * bottle and ExtraWord animations.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class ThemesUIGamePlay : MonoSingleton<ThemesUIGamePlay>
{
	public List<GameObject> Pictures;

	public List<GameObject> Squares;

	public List<GameObject> Images;
    public List<GameObject> ClipImages;

    public List<GameObject> TextImages;

	public List<GameObject> ClearImages;
    public GameObject logo;
    public GameObject bottle;
    public GameObject ExtraWord;


	/// <summary>
	/// Resets every registry except ClipImages.
	/// </summary>
	protected override void Initialize()
	{
		Pictures = new List<GameObject> ();
		Squares = new List<GameObject> ();
		Images = new List<GameObject> ();
		TextImages = new List<GameObject> ();
		ClearImages = new List<GameObject>();
	}

	public void SwitchingThemes()
	{
		foreach(GameObject go in Pictures)
		{
			// Null entries are skipped, and destroyed objects compare equal to null in Unity. Each
			// remaining entry must carry the expected component.
			if (go == null)
				continue;
			go.GetComponent<Picture> ().ExcuteThemes ();
		}

		foreach (GameObject go in Squares) {
			if (go == null)
				continue;
			// Easter makes every non-Transparent square fully opaque. Other themes raise only
			// "Word" squares to alpha 1 and leave the rest at their current bgAlpha.
			if (MonoSingleton<GameData>.Instance.Themes.ThemesState == ThemesState.Easter) {
				if (go.GetComponent<Square> ().SquareBgColor == "Word") {
					go.GetComponent<Square> ().bgAlpha = 1f;
				}else if(go.GetComponent<Square> ().SquareBgColor != "Transparent"){
					go.GetComponent<Square> ().bgAlpha = 1f;
				}

			} else {
				if (go.GetComponent<Square> ().SquareBgColor == "Word") {
					go.GetComponent<Square> ().bgAlpha = 1f;
				}
			}
			go.GetComponent<Square> ().ExcuteThemes ();
		}
        
        foreach (GameObject go in Images) {
			if (go == null)
				continue;			
			go.GetComponent<Picture> ().ExcuteThemes ();
		}
        foreach (GameObject go in ClipImages)
        {
            if (go == null)
                continue;
            go.GetComponent<Picture>().ExcuteThemes();
            // Clip images are also repositioned after their theme is applied.
            go.GetComponent<Picture>().ExcutePosition();
        }

        foreach (GameObject go in TextImages) {
			if (go == null)
				continue;
			go.GetComponent<TextThemes> ().ExcuteThemes ();
		}

		foreach (GameObject go in ClearImages) {
			if (go == null)
				continue;
			go.GetComponent<ClearImage> ().ExcuteThemes ();
		}
	}

    public void SwitchingAniThemes()
    {
        ThemesState themesState = MonoSingleton<GameData>.Instance.Themes.ThemesState;

        if (themesState == ThemesState.Easter)
        {
            // Each animation is optional and is skipped when unassigned.
            if (logo != null)
            {
                logo.GetComponent<Spine.Unity.SkeletonAnimation>().skeleton.SetSkin("Easter");
                // Resetting the slots to the setup pose makes the new skin's attachments show at
                // once.
                logo.GetComponent<Spine.Unity.SkeletonAnimation>().skeleton.SetSlotsToSetupPose();
            }
            if (bottle != null)
            {
                bottle.GetComponent<Spine.Unity.SkeletonAnimation>().skeleton.SetSkin("easter");
                bottle.GetComponent<Spine.Unity.SkeletonAnimation>().skeleton.SetSlotsToSetupPose();
            }
            if (this.ExtraWord != null)
            {
                this.ExtraWord.GetComponent<Spine.Unity.SkeletonAnimation>().skeleton.SetSkin("easter");
                this.ExtraWord.GetComponent<Spine.Unity.SkeletonAnimation>().skeleton.SetSlotsToSetupPose();
            }
            
        }
        else
        {
            if (logo != null)
            {
                logo.GetComponent<Spine.Unity.SkeletonAnimation>().skeleton.SetSkin("original");
                logo.GetComponent<Spine.Unity.SkeletonAnimation>().skeleton.SetSlotsToSetupPose();
            }
            if (bottle != null)
            {
                bottle.GetComponent<Spine.Unity.SkeletonAnimation>().skeleton.SetSkin("original");
                bottle.GetComponent<Spine.Unity.SkeletonAnimation>().skeleton.SetSlotsToSetupPose();
            }
            if (this.ExtraWord != null)
            {
                this.ExtraWord.GetComponent<Spine.Unity.SkeletonAnimation>().skeleton.SetSkin("original");
                this.ExtraWord.GetComponent<Spine.Unity.SkeletonAnimation>().skeleton.SetSlotsToSetupPose();
            }
        }


    }

    /// <summary>
    /// Empties only Pictures and Squares; the other registries keep their entries.
    /// </summary>
    public void Clear()
	{
		Pictures.Clear ();
		Squares.Clear ();
	}
	
}
