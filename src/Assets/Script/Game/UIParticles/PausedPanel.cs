/*
 * A lazy singleton for the pause canvas: Instance takes a copy from the scene or instantiates the
 * prefab inactive, and Awake lets the first awakened copy claim the slot without replacing one
 * already set. Scaler and UIManager look up the Scaler child and the PausedUIManager on this
 * object once and cache them. Show slides the Scaler in or out through UIMovement instead of
 * switching the canvas off.
 */
using UnityEngine;

//暂停界面（PausedCanvas上的PausedUIManager）
public class PausedPanel : MonoBehaviour
{
    private static PausedPanel _instance;
    private GameObject _scaler;
    private PausedUIManager _uiManager;

    public static PausedPanel Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = FindObjectOfType<PausedPanel>();
                if (_instance == null)
                {
                    _instance = Instantiate(ResourceManager.LoadMono<PausedPanel>("Prefab/Canvas", ConstConfig.PausedCanvas));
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

    public PausedUIManager UIManager
    {
        get
        {
            if (_uiManager == null)
            {
                _uiManager = GetComponent<PausedUIManager>();
            }
            return _uiManager;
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
}
