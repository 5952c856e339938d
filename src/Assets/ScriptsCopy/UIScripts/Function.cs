/*
 * Static helpers: a delay driven by a dummy DOTween int tween whose OnComplete runs the action,
 * and a notification time built from SDKInfo values.
 */
using System;
using DG.Tweening;

public static class Function
{
    // 延时 action, seconds 的单位为秒，不依赖 MonoBehaviour
    public static void delayCall(Action action, float seconds)
    {
        int timer = 0;
        DOTween.To(() => timer, x => timer = x, 1, seconds).OnComplete(() =>
        {
            action();
        });
    }

    // 下一次免费转盘通知的时间：Notify_Delay 天后的 Notify_TimeIn24Hour 点
    public static DateTime GetNextNotifyTime()
    {
        // Counts from midnight today: with Notify_Delay 1 and Notify_TimeIn24Hour 9, the result is
        // 09:00 tomorrow.
        return DateTime.Today.AddDays(SDKInfo.Inst.Notify_Delay).AddHours(SDKInfo.Inst.Notify_TimeIn24Hour);
    }
}
