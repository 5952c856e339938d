/*
 * Reads settings from a component on a prefab loaded from Resources on first access, and throws
 * when the prefab is missing; the asset is used without being instantiated.
 */
using UnityEngine;

public class ScrollWordConfig : MonoBehaviour {
    private static ScrollWordConfig _instance;
    public static ScrollWordConfig Instance {
        get {
            if (_instance == null) {
                GameObject go = Resources.Load<GameObject>("Config/ScrollWordConfig");
                if (go == null)
                    throw new UnityException("no ScrollWordConfig pfb");
                _instance = go.GetComponent<ScrollWordConfig>();
            }
            return _instance;
        }
    }

    [Header("刷新间隔(小时)")]
    public float refreshInterval;
    [Header("每次刷新可玩次数")]
    public int countPerRefresh;
    [Header("单词奖励金币，下标为字母个数")]
    public int[] rewardByLetterLength;

    public int GetRewardByLetterLength(int letterCount) {
        // letterCount is the index itself: with six entries, a 5-letter word reads element 5 and a
        // 6-letter word throws IndexOutOfRangeException.
        return rewardByLetterLength[letterCount];
    }
}
