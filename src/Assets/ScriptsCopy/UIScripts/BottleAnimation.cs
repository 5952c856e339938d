/*
 * Drives a Spine bottle button on track 0 and opens the ExtraWords panel when it is clicked. Awake
 * registers the object with ThemesUIGamePlay.Instance and asks it to switch theme animations, so
 * SkeletonAnimation and Button must sit on this same object. Each one-shot clip (enter, collect,
 * click) has the looping "xh" clip queued after it, so the bottle falls back to idle.
 */
using Spine.Unity;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 瓶子(ExtraWords入口)的动画和点击
/// </summary>
public class BottleAnimation : MonoBehaviour
{
    /// <summary>
    /// ExtraWords界面是否打开
    /// </summary>
    [HideInInspector]
    public bool isExtraWord = false;

    private SkeletonAnimation skeletonAnimation;

    void Awake()
    {
        skeletonAnimation = GetComponent<SkeletonAnimation>();
        GetComponent<Button>().onClick.AddListener(OnBottleClick);
        ThemesUIGamePlay.Instance.bottle = gameObject;
        ThemesUIGamePlay.Instance.SwitchingAniThemes();
    }

    public void Show()
    {
        skeletonAnimation.AnimationState.SetAnimation(0, "rc", false);
        skeletonAnimation.AnimationState.AddAnimation(0, "xh", true, 0f);
    }

    public void Hide()
    {
        // The Complete handler is attached to this track entry only, so the object deactivates
        // when the "tc" clip finishes, not immediately.
        skeletonAnimation.AnimationState.SetAnimation(0, "tc", false).Complete += BottleAnimation_Complete;
    }

    private void BottleAnimation_Complete(Spine.TrackEntry trackEntry)
    {
        gameObject.SetActive(false);
    }

    public void PlayAddExtraWordAni()
    {
        skeletonAnimation.AnimationState.SetAnimation(0, "shouji", false);
        skeletonAnimation.AnimationState.AddAnimation(0, "xh", true, 0f);
    }

    public void PlayStayAni()
    {
        skeletonAnimation.AnimationState.SetAnimation(0, "xh", true);
    }

    public void ChangeRendererOrderTo(int order)
    {
        // Looks the Renderer up on every call and only changes sortingOrder, leaving the sorting
        // layer as it is.
        GetComponent<Renderer>().sortingOrder = order;
    }

    private void OnBottleClick()
    {
        LevelSounds.Instance.PlayAudio("btn_click");
        skeletonAnimation.AnimationState.SetAnimation(0, "dianji", false);
        skeletonAnimation.AnimationState.AddAnimation(0, "xh", true, 0f);

        // Set to true here; nothing in this class sets it back to false.
        isExtraWord = true;
        ExtraWords.Instance.gameObject.SetActive(true);
    }
}
