/*
 * Shows a title for a TitleMode: blank, "Packages", the current section name, or that name with a
 * one-based level number. SetMode stores the mode and refreshes the text, and ShowTitle toggles
 * the label.
 */
using UnityEngine;
using UnityEngine.UI;

public class TitleText : MonoBehaviour {
    public TitleMode mode;
    public Text titleText;

    void ExcuteTitle() {
        if (this.mode == TitleMode.None) {
            this.titleText.text = string.Empty;
        } else if (this.mode == TitleMode.Chapter) {
            this.titleText.text = "Packages";
        } else if (this.mode == TitleMode.Section) {
            this.titleText.text = MonoSingleton<GameData>.Instance.SectionName;
        } else if (this.mode == TitleMode.Level) {
            // LevelIndex is zero-based, so section A with LevelIndex 2 shows "A-3".
            this.titleText.text = MonoSingleton<GameData>.Instance.SectionName + "-" + (MonoSingleton<GameData>.Instance.LevelIndex + 1);
        }
    }


    public void SetMode(TitleMode mode) {
        this.mode = mode;
        ExcuteTitle();
    }

    public void ShowTitle(bool value) {
        this.titleText.gameObject.SetActive(value);
    }
}
