/*
 * Shows a chapter's collection thumbnail on enable: full color when the chapter is cleared,
 * otherwise black at about half alpha.
 */
using UnityEngine;
using UnityEngine.UI;

//收藏界面中一个章节的缩略图，章节通关后点亮
public class CollectionImage : MonoBehaviour
{
    public int ChapterIndex;

    void OnEnable()
    {
        ExcuteThemes();
    }

    public void ExcuteThemes()
    {
        var image = GetComponent<Image>();
        image.sprite = GameData.Instance.runtimeChapters[ChapterIndex].chapter.collectionImage;
        // With solvedLevel.ChapterIndex 2, chapters 0 and 1 are lit and chapter 2 is still dark.
        if (ChapterIndex < GameData.Instance.solvedLevel.ChapterIndex)
        {
            image.color = Color.white;
        }
        else
        {
            image.color = new Color32(0, 0, 0, 127);
        }
    }
}
