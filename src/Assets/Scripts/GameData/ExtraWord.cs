/*
 * Asset holding three integer counters for extra words.
 */
using UnityEngine;

public class ExtraWord : ScriptableObject
{
    public int ExtraWordTotalCount;
    public int ExtraWordCount;
    public int RewardCount;
}
