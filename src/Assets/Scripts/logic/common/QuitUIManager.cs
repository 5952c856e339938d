/*
 * Runs the quit confirmation canvas as a lazily found or created singleton. Instance finds one in
 * the scene or instantiates the prefab hidden, and AsyPreLoad does the same through the async
 * loader so callers can yield on it. Each time the canvas is enabled, its two buttons appear one
 * by one in random order, 0.1s apart. Closing moves the panel out and sets StartUIManager's
 * fields; confirming also closes and then asks the SDK manager to quit after 0.3s.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;


public class QuitUIManager : MonoBehaviour
{
    static QuitUIManager _instance;
    public  GameObject CloseButton;
    public  GameObject OKButton;   
    GameObject scaler;
    public static QuitUIManager Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = GameObject.FindObjectOfType<QuitUIManager>();
                if (_instance == null)
                {
                    _instance = GameObject.Instantiate(ResourceManager.LoadMono<QuitUIManager>("Prefab/Canvas",
                        "QuitCanvas"));
                    _instance.gameObject.SetActive(false);
                }
            }
            return _instance;
        }
    }

    public static IEnumerator AsyPreLoad()
    {
        if (_instance == null)
        {
            // The loop below yields until the load callback runs; the callback rechecks _instance
            // in case Instance created one meanwhile.
            bool wait = true;
            string path = "Prefab/Canvas/QuitCanvas";
            AsynResourceLoader.Instance.Load<QuitUIManager>(path, (obj) =>
            {
                if (_instance == null)
                {
                    _instance = GameObject.Instantiate(obj);
                    _instance.gameObject.SetActive(false);
                }
                wait = false;
            });
            while (wait)
                yield return null;
        }
    }

    void Awake()
    {
        // The first instance to wake becomes the singleton; later ones still run but are not
        // registered.
        if (_instance == null)
        {       
            _instance = this;
        }
        Initialize();
    }

    public GameObject Scaler
    {
        get
        {
            if (scaler == null)
            {
                scaler = transform.Find("Scaler").gameObject;
            }
            return scaler;
        }
    }

    List<GameObject> buttons = new List<GameObject>();

    void Initialize()
    {
    }

    void OnEnable()
    {
       
        // Both buttons start hidden and the coroutine shows them again, so every re-enable replays
        // the reveal.
        buttons.Clear();
        CloseButton.SetActive(false);
        OKButton.SetActive(false);
        buttons.Add(CloseButton);
        buttons.Add(OKButton);
        StartCoroutine(RandomShowButton());
    }

    IEnumerator RandomShowButton()
    {
        while (buttons.Count > 0)
        {
            // A random remaining button is shown, then removed from the list after the wait, until
            // none remain.
            int index = Random.Range(0, buttons.Count);
            buttons[index].SetActive(true);
            yield return new WaitForSeconds(0.1f);
            buttons.RemoveAt(index);
        }
    }
    static System.Action un;
    public void CloseButtonClick()
    {
        UIMovement.GetInstance().UI_MyMoveOut(Scaler);
        Aux_BtnAni.grpOut("QuitButton", null);

        StartUIManager.Instance.mode = "Show";
        StartUIManager.Instance.timer = 0.5f;
        StartUIManager.Instance.isFlag = true;
    }

    public void OkButtonClick()
    {
        CloseButtonClick();
        // The quit call runs 0.3s after the close animation starts.
        Common_Expand.delayCall(this,()=> {
            SDKManager.GetInstance().call("quit");
        },0.3f);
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
}
