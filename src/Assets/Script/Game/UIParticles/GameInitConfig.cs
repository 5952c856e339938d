/*
 * Reads tuning values straight from a prefab's component in Resources without instantiating it;
 * Instance loads the prefab once, caches the component, and throws if the prefab is missing.
 */
using UnityEngine;

public class GameInitConfig : MonoBehaviour
{
    private static GameInitConfig _instance;
    public static GameInitConfig Instance
    {
        get
        {
            if (_instance == null)
            {
                GameObject go = Resources.Load<GameObject>("Config/GameInitConfig");
                if (go == null)
                    throw new UnityException("no GameInitConfig pfb");
                _instance = go.GetComponent<GameInitConfig>();
            }
            return _instance;
        }
    }

    public int hintCost;
    //每日奖励，7天一轮
    public DailyRewardDomain[] dailyRewards;
}
