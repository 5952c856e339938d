/*
 * A lazily created singleton that plays DOTween pop-in and pop-out animations on UI panels.
 * UI_MyMoveIn activates the target and any inactive ancestors, then scales it up from half size
 * with an overshoot and fades its CanvasGroup in over 0.3 s. UI_MyMoveOut shrinks and fades the
 * target, then deactivates its root object and restores full scale and alpha, so the next
 * UI_MyMoveIn starts from a known state. Each call first kills the tweens running on the transform
 * and the CanvasGroup, so a new call replaces a half-finished one.
 */
using DG.Tweening;
using UnityEngine;

public class UIMovement
{
    private static UIMovement _instance;
    private const float MOVE_TIME = 0.3f;
    private const float MIN_SCALE = 0.5f;

    public static UIMovement GetInstance()
    {
        if (_instance == null)
        {
            _instance = new UIMovement();
        }
        return _instance;
    }

    //弹出面板：激活面板和它所在的画布，缩放并淡入
    public void UI_MyMoveIn(GameObject target)
    {
        // Walks up to the root because UI_MyMoveOut deactivates the whole root, and the panel
        // stays invisible unless every ancestor is active again.
        for (Transform t = target.transform; t != null; t = t.parent)
        {
            if (!t.gameObject.activeSelf)
            {
                t.gameObject.SetActive(true);
            }
        }

        Transform tf = target.transform;
        tf.DOKill();
        tf.localScale = Vector3.one * MIN_SCALE;
        tf.DOScale(1f, MOVE_TIME).SetEase(Ease.OutBack);

        CanvasGroup cg = target.GetComponent<CanvasGroup>();
        if (cg != null)
        {
            cg.DOKill();
            cg.alpha = 0f;
            cg.DOFade(1f, MOVE_TIME);
        }
    }

    //收起面板：缩小并淡出，结束后关闭所在的画布
    public void UI_MyMoveOut(GameObject target)
    {
        Transform tf = target.transform;
        // The root is captured now because the completion callback deactivates the whole canvas
        // root, not just the target.
        GameObject canvas = tf.root.gameObject;
        CanvasGroup cg = target.GetComponent<CanvasGroup>();
        if (cg != null)
        {
            cg.DOKill();
            cg.DOFade(0f, MOVE_TIME);
        }

        tf.DOKill();
        tf.DOScale(MIN_SCALE, MOVE_TIME).SetEase(Ease.InBack).OnComplete(() =>
        {
            canvas.SetActive(false);
            tf.localScale = Vector3.one;
            if (cg != null)
            {
                cg.alpha = 1f;
            }
        });
    }

    //停止正在进行的收起动画
    public void UI_MyMoveOutStop(GameObject target)
    {
        // Killing without completing means the UI_MyMoveOut OnComplete never runs, so the root
        // stays active and scale and alpha stay wherever the tween left them.
        target.transform.DOKill();
        CanvasGroup cg = target.GetComponent<CanvasGroup>();
        if (cg != null)
        {
            cg.DOKill();
        }
    }
}
