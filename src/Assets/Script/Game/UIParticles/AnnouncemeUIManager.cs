/*
 * A lazily created panel singleton: Instance first looks for a copy in the scene, or else
 * instantiates the canvas prefab and deactivates it, and Awake lets a scene copy claim the slot
 * and points its canvas at the main camera. Show slides the child named Scaler in or out through
 * UIMovement instead of toggling the canvas. The close button plays a click sound and then slides
 * the panel out.
 */
using UnityEngine;

//五关三倍金币活动说明（点击倒计时打开）
public class AnnouncemeUIManager : MonoBehaviour
{
    private static AnnouncemeUIManager _instance;
    private GameObject _scaler;

    public static AnnouncemeUIManager Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = FindObjectOfType<AnnouncemeUIManager>();
                if (_instance == null)
                {
                    _instance = Instantiate(ResourceManager.LoadMono<AnnouncemeUIManager>("Prefab/Canvas", ConstConfig.AnnouncemeCanvas));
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

    public void Show(bool value)
    {
        if (value)
        {
            UIMovement.GetInstance().UI_MyMoveIn(Scaler);
        }
        else
        {
            UIMovement.GetInstance().UI_MyMoveOut(Scaler);
        }
    }

    public void CloseButtonClick()
    {
        LevelSounds.Instance.PlayAudio("btn_click");
        Show(false);
    }
}
