/*
 * Tweens the attached Text's color to opaque green (28, 161, 67) over the given seconds.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class SectionName : MonoBehaviour
{
    public int ChapterIndex;
    public int SectionIndex;

    //小节解锁后名字渐变为绿色
    public void ExcuteColor(float duration)
    {
        GetComponent<Text>().DOColor(new Color32(28, 161, 67, 255), duration);
    }
}
