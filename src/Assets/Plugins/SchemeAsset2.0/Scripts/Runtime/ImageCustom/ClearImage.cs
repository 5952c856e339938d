/*
 * Shows the current theme's clear stamp at native size, opaque only for chapters below the solved
 * level's chapter: with solved chapter 3, chapters 0 to 2 show and later ones are transparent.
 */
using UnityEngine;
using UnityEngine.UI;

//章节通关印章，切换主题时更新
public class ClearImage : MonoBehaviour
{
    public int ChapterIndex;

    public void ExcuteThemes()
    {
        Image image = GetComponent<Image>();
        image.sprite = ThemesAssets.Inst._ThemesInfos[(int)MonoSingleton<GameData>.Instance.Themes.ThemesState].Clear;
        image.SetNativeSize();
        if (ChapterIndex < MonoSingleton<GameData>.Instance.solvedLevel.ChapterIndex)
        {
            image.color = Color.white;
        }
        else
        {
            image.color = Color.clear;
        }
    }
}
