/*
 * Runs the help panel. Instance returns the panel already in the scene, or instantiates the help
 * canvas prefab and leaves it hidden. Show slides the panel's "Scaler" child in or out through
 * UIMovement. The panel closes from its close button or from Escape, but Escape works only while
 * isHelp is set and UIEventSystem allows input. Closing clears isHelp, so a second Escape does
 * nothing until other code sets the flag again.
 */
using UnityEngine;

//帮助界面
public class HelpUIManager : MonoBehaviour
{
    private static HelpUIManager _instance;
    private GameObject _scaler;

    public bool isHelp = false;

    public static HelpUIManager Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = FindObjectOfType<HelpUIManager>();
                if (_instance == null)
                {
                    // Instantiating runs Awake, which already stores _instance. Deactivating the
                    // new panel keeps it hidden until it is asked to show.
                    _instance = Instantiate(ResourceManager.LoadMono<HelpUIManager>("Prefab/Canvas", ConstConfig.HelpCanvas));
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
        // Uses the second enabled camera, so at least two cameras must be enabled when the panel
        // wakes.
        GetComponent<Canvas>().worldCamera = Camera.allCameras[1];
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

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape) && UIEventSystem.EnableInput && isHelp)
        {
            CloseButtonClick(false);
        }
    }

    public void CloseButtonClick(bool playSound)
    {
        if (playSound)
        {
            MonoSingleton<LevelSounds>.Instance.PlayAudio("btn_click");
        }
        // Plays the exit animation for the "HelpButton" group and passes no completion callback.
        Aux_BtnAni.grpOut("HelpButton", null);
        isHelp = false;
        Show(false);
    }
}
