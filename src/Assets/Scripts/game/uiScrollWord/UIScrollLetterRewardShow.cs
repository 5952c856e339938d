/*
 * At start, fills two labels with a letter count and the reward configured for words of that
 * length.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIScrollLetterRewardShow : MonoBehaviour
{
    public Text letterPreTxt;
    public Text rewardTxt;

    public int length;

    void Start()
    {
        letterPreTxt.text = length + "letter=";
        rewardTxt.text = "" +  ScrollWordConfig.Instance.GetRewardByLetterLength(length);
    }
}
