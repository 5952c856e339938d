/*
 * A singleton for the rating popup. Instance prefers an object already in the scene; otherwise it
 * instantiates the CupCanvas prefab and leaves it inactive so the caller decides when to show it.
 * Both buttons play the click sound and animate Scaler out, which deactivates the canvas root when
 * the animation ends. Rate also opens SDKInfo's app URL first.
 */
using UnityEngine;

//点赞（评分）弹窗
public class CupUIManager : MonoBehaviour
{
    private static CupUIManager _instance;
    private GameObject _scaler;

    public static CupUIManager Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = FindObjectOfType<CupUIManager>();
                if (_instance == null)
                {
                    _instance = Instantiate(ResourceManager.LoadMono<CupUIManager>("Prefab/Canvas", ConstConfig.CupCanvas));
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
        // The canvas renders through whichever camera is Camera.main at Awake time.
        GetComponent<Canvas>().worldCamera = Camera.main;
    }

    public GameObject Scaler
    {
        get
        {
            if (_scaler == null)
            {
                // Cached on first use; if there is no child named "Scaler", Find returns null and
                // reading .gameObject throws.
                _scaler = transform.Find("Scaler").gameObject;
            }
            return _scaler;
        }
    }

    public void RateButtonClick()
    {
        LevelSounds.Instance.PlayAudio("btn_click");
        Application.OpenURL(SDKInfo.Inst.APPURL);
        UIMovement.GetInstance().UI_MyMoveOut(Scaler);
    }

    public void CloseButtonClick()
    {
        LevelSounds.Instance.PlayAudio("btn_click");
        UIMovement.GetInstance().UI_MyMoveOut(Scaler);
    }
}
