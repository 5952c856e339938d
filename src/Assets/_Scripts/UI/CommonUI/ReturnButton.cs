/*
 * A back button whose path depends on ReturnMode; clicks are dropped while
 * Common_Expand.isTimeLock reports the "returnButtonClick" key as locked. LevelMode hides the
 * level list and brings the chapter panel back in. Any other mode switches the common UI to
 * Setting, animates the chapter screen out and, after 0.5 s, shows the start screen and its button
 * group.
 */
using UnityEngine;

public class ReturnButton : ABaseBttController
{
    public ReturnMode ReturnMode;

    private float duration = 0.5f;

    public void OnButtonClick()
    {
        if (Common_Expand.isTimeLock("returnButtonClick", 0.65f))
        {
            return;
        }
        LevelSounds.Instance.PlayAudio("btn_click");

        if (ReturnMode == ReturnMode.LevelMode)
        {
            //关卡列表 -> 章节界面
            LevelUIManager.Instance.gameObject.SetActive(false);
            CommonUIManager.Instance.titleText.SetMode(TitleMode.Chapter);
            ChapterUIPanel.Instance.ShowFromRight(false);
        }
        else
        {
            //章节界面 -> 开始界面
            CommonUIManager.Instance.EnterStatus(CommonUIStatus.Setting);
            CommonUIManager.Instance.titleText.SetMode(TitleMode.None);

            ChapterUIManager chapterUIManager = FindObjectOfType<ChapterUIManager>();
            if (chapterUIManager != null)
            {
                chapterUIManager.CsrMoveAnimation(865, chapterUIManager.hideCurve);
            }
            else
            {
                // Fallback when no ChapterUIManager exists in the scene: the chapter panel slides
                // out to the right instead.
                ChapterUIPanel.Instance.HideToRight(true);
            }

            // The callback captures chapterUIManager, which may be null, so it checks again before
            // deactivating it.
            Function.delayCall(() =>
            {
                if (chapterUIManager != null)
                {
                    chapterUIManager.gameObject.SetActive(false);
                }
                StartUIManager.Instance.gameObject.SetActive(true);
                Aux_BtnAni.grpIn("StartButton");
            }, duration);
        }
    }
}
