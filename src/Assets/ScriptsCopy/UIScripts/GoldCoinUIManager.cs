/*
 * A singleton for the triple-coin reward panel, found in the scene or instantiated inactive from
 * its prefab. OnEnable clears the click guard and pops Scaler in. CloseButtonClick grants the
 * reward once per showing and animates the panel out, which deactivates the canvas root. The next
 * activation then resets the guard.
 */
using UnityEngine;

//五关三倍金币奖励面板，CreateGameLevel等待它关闭
public class GoldCoinUIManager : MonoBehaviour
{
    private static GoldCoinUIManager _instance;
    private GameObject _scaler;
    /// <summary>
    /// Guards CloseButtonClick so repeated taps during the out-animation grant the reward only
    /// once.
    /// </summary>
    private bool isFlag;

    public static GoldCoinUIManager Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = FindObjectOfType<GoldCoinUIManager>();
                if (_instance == null)
                {
                    _instance = Instantiate(ResourceManager.LoadMono<GoldCoinUIManager>("Prefab/Canvas", ConstConfig.TripleGoldCoinBoardCanvas));
                    _instance.gameObject.SetActive(false);
                }
            }
            return _instance;
        }
    }

    void Awake()
    {
        if (_instance == null)
        {
            _instance = this;
        }
        GetComponent<Canvas>().worldCamera = Camera.main;
    }

    public GameObject Scaler
    {
        get
        {
            if (_scaler == null)
            {
                _scaler = transform.Find("Scaler").gameObject;
            }
            return _scaler;
        }
    }

    void OnEnable()
    {
        isFlag = false;
        UIMovement.GetInstance().UI_MyMoveIn(Scaler);
    }

    //领取：金币加倍FiveLevelCoinRewordCD分钟，面板收起后关闭
    public void CloseButtonClick()
    {
        if (isFlag)
            return;
        isFlag = true;
        LevelSounds.Instance.PlayAudio("btn_click");
        // Adds minutes converted to seconds: a FiveLevelCoinRewordCD of 10 adds 600 to the
        // remaining time, on top of any time already left.
        GameData.CoinRewardTimeLeftSeconds += SDKInfo.Inst.FiveLevelCoinRewordCD * 60;
        UIMovement.GetInstance().UI_MyMoveOut(Scaler);
    }
}
