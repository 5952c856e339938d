/*
 * Fades a whole object through its CanvasGroup: FadeFrom jumps to fromAlpha and tweens back to the
 * group's current alpha (alpha 1 with fromAlpha 0 fades in), and FadeTo tweens to toAlpha and then
 * runs onComplete.
 */
using DG.Tweening;
using UnityEngine;

/// <summary>
/// 整个物体的透明度渐变（通过 CanvasGroup）
/// </summary>
public static class MyDotweenAdd
{
    public static void FadeFrom(GameObject go, float fromAlpha, float duration, Ease ease)
    {
        CanvasGroup cg = go.transform.GetComponentOrAdd<CanvasGroup>();
        float toAlpha = cg.alpha;
        cg.alpha = fromAlpha;
        cg.DOFade(toAlpha, duration).SetEase(ease);
    }

    public static void FadeTo(GameObject go, float toAlpha, float duration, Ease ease, TweenCallback onComplete = null)
    {
        CanvasGroup cg = go.transform.GetComponentOrAdd<CanvasGroup>();
        cg.DOFade(toAlpha, duration).SetEase(ease).OnComplete(onComplete);
    }
}
