/*
 * Holds one section button's data and its look. A click copies the section's identifiers into
 * GameData, sets the title bar to section mode, slides the chapter list out, and opens the level
 * list. The unlock and solve animations move Mode from "Lock" to "NoSolved" to "Solved". Each step
 * swaps the "SectionImage" picture to the image named after the new mode and fades it in.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class SectionButton : MonoBehaviour
{
    public int SectionCount;
    public string SectionName;
    public int SectionIndex;
    public int ChapterIndex;
    public string ChapterName;
    public int LettersCount;
    public string solvedImageName;
    /// <summary>
    /// Also used as the image name of the SectionImage child.
    /// </summary>
    public string Mode;//Lock,NoSolved,Solved

    /// <summary>
    /// Equals the chapter slide time, so the list is hidden only after it has moved off screen.
    /// </summary>
    private float moveDuration = 0.5f;

    #region 点击小节，打开关卡列表
    public void OnButtonClick()
    {
        MonoSingleton<LevelSounds>.Instance.PlayAudio("btn_click");
        MonoSingleton<GameData>.Instance.ChapterIndex = ChapterIndex;
        MonoSingleton<GameData>.Instance.ChapterName = ChapterName;
        MonoSingleton<GameData>.Instance.SectionIndex = SectionIndex;
        MonoSingleton<GameData>.Instance.SectionName = SectionName;
        MonoSingleton<GameData>.Instance.SectionCount = SectionCount;
        MonoSingleton<GameData>.Instance.LettersCount = LettersCount;
        CommonUIManager.Instance.titleText.SetMode(TitleMode.Section);

        // Slides the chapter list to x = -880 using the hide curve.
        ChapterUIManager.Instance.CsrMoveAnimation(-880, ChapterUIManager.Instance.hideCurve);
        Function.delayCall(() =>
        {
            ChapterUIManager.Instance.gameObject.SetActive(false);
        }, moveDuration);

        // Leaves the level list's mode empty before it is shown.
        LevelUIManager.Instance.mode = string.Empty;
        LevelUIManager.Instance.gameObject.SetActive(true);
    }
    #endregion

    #region 主题
    public void ExcuteThemes()
    {
        Picture picture = GetComponent<Picture>();
        picture.ImageName = solvedImageName;
        picture.ExcuteThemes();
    }
    #endregion

    #region 小节通关动画
    //已解决
    public void ExcuteSolved(State state, float duration)
    {
        Mode = "Solved";
        ShowSectionImage(Mode, duration);
    }

    //新解锁
    public void ExcuteNoSolved(State state, float duration)
    {
        // Only a locked button gets the click listener. A later call in NoSolved mode does not
        // register OnButtonClick a second time.
        if (Mode == "Lock")
        {
            GetComponent<Button>().enabled = true;
            GetComponent<Button>().onClick.AddListener(OnButtonClick);
        }
        Mode = "NoSolved";
        ShowSectionImage(Mode, duration);
    }

    private void ShowSectionImage(string imageName, float duration)
    {
        Picture picture = transform.Find("SectionImage").GetComponent<Picture>();
        picture.ImageName = imageName;
        picture.ExcuteThemes();

        Image image = picture.GetComponent<Image>();
        Color color = image.color;
        // Starts from zero alpha and fades back to the original alpha. For an opaque image, alpha
        // goes from 0 to 1 over duration.
        image.color = new Color(color.r, color.g, color.b, 0);
        image.DOFade(color.a, duration);
    }
    #endregion
}
