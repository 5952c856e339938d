/*
 * Runs a two-page how-to-play panel whose page is a scrollbar value, with a target of 0 or 1. The
 * shared instance comes from the scene or from the EWCanvas prefab, loaded either synchronously
 * through Instance or asynchronously through AsyPreLoad, and is left inactive. Each enable hides
 * the close, Go and Back buttons and then reveals them one at a time in random order. On the first
 * render afterwards, the scrollbar resets and ChangeValue swaps the page images and buttons.
 * Clicks and drag releases change mTargetValue, and Update eases the scrollbar toward it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class EwUIManager : MonoBehaviour
{
    /// <summary>
    /// Set by Awake, by the Instance getter or by the AsyPreLoad callback, whichever runs first.
    /// </summary>
    private static EwUIManager _instance = null;
    /// <summary>
    /// A drag has to end more than 0.2 past the current page to turn it: with a target of 0, a
    /// release at 0.25 moves to page 1, while a release at 0.15 snaps back to 0.
    /// </summary>
    const float offsetValue=0.2f;

    public GameObject root;

    public Scrollbar m_Scrollbar;
    /// <summary>
    /// Page the scrollbar eases toward; ChangeValue updates the visuals only for 0 and 1.
    /// </summary>
    private float mTargetValue;
    private bool mNeedMove = false;

    private const float MOVE_SPEED = 1f;
    private const float SMOOTH_TIME = 0.2f;
    /// <summary>
    /// Velocity that SmoothDamp carries between frames; it is reset to 0 on each new move so the
    /// old momentum is dropped.
    /// </summary>
    private float mMoveSpeed;

    /// <summary>
    /// ChangeValue reads indexes 0 and 1, so this needs at least two sprites.
    /// </summary>
    public Sprite[] sprites;
    private GameObject DisImage1;
    private GameObject DisImage2;
    private GameObject GoButton;
    private GameObject BackButton;
    private GameObject CloseButton;

    private GameObject ClipImage;
    private GameObject HeadBgImage;
    private GameObject SettingsHeadBg;
    private GameObject ChildImage;
    private GameObject EwText;

    /// <summary>
    /// Work list for RandomShowButton: InitShow fills it and the coroutine empties it.
    /// </summary>
    private List<GameObject> buttons = new List<GameObject>();

    /// <summary>
    /// Escape closes the panel only while this is true; CloseButtonClick clears it.
    /// </summary>
    public bool isEw = false;

    public static EwUIManager Instance
    {
        get
        {
            // Lookup order: the cached instance, then a scene search, then a new copy of the
            // prefab.
            if (_instance == null)
            {
                _instance = FindObjectOfType<EwUIManager>();
                if (_instance == null)
                {
                    _instance = GameObject.Instantiate(ResourceManager.LoadMono<EwUIManager>("Prefab/Canvas", "EWCanvas"));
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
            // The coroutine yields each frame until the load callback clears this flag.
            bool wait = true;
            string path = "Prefab/Canvas/EWCanvas";
            AsynResourceLoader.Instance.Load<EwUIManager>(path, (EwUIManager obj) =>
            {
                // Checked again because the instance may have been set while the load was pending.
                if (_instance == null)
                {
                    _instance = GameObject.Instantiate(obj);
                    _instance.gameObject.SetActive(false);
                }
                wait = false;
            });
            while (wait)
            {
                yield return null;
            }
        }
    }

    void Awake()
    {
        // Only the first instance registers and initializes; later copies do neither.
        if (_instance == null)
        {
            _instance = this;
            Initialize();
        }
    }

    void Initialize()
    {
        // Uses the second entry of Camera.allCameras, so at least two cameras must be active.
        GetComponent<Canvas>().worldCamera = Camera.allCameras[1];

        // Each child is found by name under root only once; the null checks keep the theme lists
        // from getting duplicates if this runs again.
        if (DisImage1 == null)
        {
            DisImage1 = root.transform.Find("DisImage1").gameObject;
        }
        if (DisImage2 == null)
        {
            DisImage2 = root.transform.Find("DisImage2").gameObject;
        }
        if (GoButton == null)
        {
            GoButton = root.transform.Find("GoButton").gameObject;
        }
        if (BackButton == null)
        {
            BackButton = root.transform.Find("BackButton").gameObject;
        }
        if (CloseButton == null)
        {
            CloseButton = root.transform.Find("CloseButton").gameObject;
        }
        if (ClipImage == null)
        {
            ClipImage = root.transform.Find("ClipImage").gameObject;
            // The clip image and head background are themed now and added to the ThemesUIGamePlay
            // lists.
            ClipImage.GetComponent<Picture>().ExcuteThemes();
            ClipImage.GetComponent<Picture>().ExcutePosition();
            MonoSingleton<ThemesUIGamePlay>.Instance.ClipImages.Add(ClipImage);
        }
        if(HeadBgImage ==null)
        {
            HeadBgImage = root.transform.Find("HeadBgImage").gameObject;
            HeadBgImage.GetComponent<Picture>().ExcuteThemes();
            MonoSingleton<ThemesUIGamePlay>.Instance.Images.Add(HeadBgImage);
        }
    }

    public void Show(bool value)
    {
        if (value)
        {
            UIMovement.GetInstance().UI_MyMoveIn(this.root);          
        }
        else
        {
            UIMovement.GetInstance().UI_MyMoveOut(this.root);
        }
    }

    /// <summary>
    /// Defers the scrollbar reset to the first render after each enable.
    /// </summary>
    bool isFirst;
    private void OnEnable()
    {    
        InitShow();
        isFirst = true;
    }

    private void OnRenderObject()
    {
        if (isFirst)
        {
            m_Scrollbar.value = 0;
            ChangeValue();
            isFirst = false;
        }
    }

    /// <summary>
    /// At 0, DisImage1 shows sprites[0] and DisImage2 shows sprites[1], Back is dimmed and
    /// disabled, and Go is enabled; at 1 these are reversed; any other value only resizes the
    /// images.
    /// </summary>
    public void ChangeValue()
    {
        if (mTargetValue == 0)
        {
            DisImage1.GetComponent<Image>().sprite = sprites[0];
            DisImage2.GetComponent<Image>().sprite = sprites[1];
        }
        else if (mTargetValue == 1)
        {
            DisImage1.GetComponent<Image>().sprite = sprites[1];
            DisImage2.GetComponent<Image>().sprite = sprites[0];
        }
        DisImage1.GetComponent<Image>().SetNativeSize();
        DisImage2.GetComponent<Image>().SetNativeSize();
        if (mTargetValue == 0)
        {
            // Black at alpha 127 (about half) marks the disabled button.
            BackButton.transform.Find("BackImage").GetComponent<Image>().color = new Color32(0, 0, 0, 127);
            BackButton.GetComponent<Button>().enabled = false;
            GoButton.transform.Find("GoImage").GetComponent<Image>().color = new Color32(255, 255, 255, 255);
            GoButton.GetComponent<Button>().enabled = true;
        }
        else if (mTargetValue == 1)
        {
            GoButton.transform.Find("GoImage").GetComponent<Image>().color = new Color32(0, 0, 0, 127);
            GoButton.GetComponent<Button>().enabled = false;
            BackButton.transform.Find("BackImage").GetComponent<Image>().color = new Color32(255, 255, 255, 255);
            BackButton.GetComponent<Button>().enabled = true;
        }
    }

    public void InitShow()
    {
        // Only the target resets here; the scrollbar itself is reset in OnRenderObject.
        mTargetValue = 0;
        buttons.Add(CloseButton);
        buttons.Add(GoButton);
        buttons.Add(BackButton);
        foreach (var item in buttons)
        {
            item.SetActive(false);
        }
        StartCoroutine(RandomShowButton());
    }

    IEnumerator RandomShowButton()
    {
        // There is no increment: each pass removes one button, so with three buttons the loop runs
        // three times, 0.1 s apart.
        for (int i = 0; i < buttons.Count;)
        {
            // The integer Random.Range excludes its maximum, so the index stays within the list.
            int index = Random.Range(0, buttons.Count);
            buttons[index].SetActive(true);
            yield return new WaitForSeconds(0.1f);
            buttons.RemoveAt(index);
        }
    }

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape) && UIEventSystem.EnableInput && isEw )
        {
            CloseButtonClick(false);
        }

        if (mNeedMove)
        {
            // Within 0.01 the scrollbar snaps exactly onto the target and easing stops.
            if (Mathf.Abs(m_Scrollbar.value - mTargetValue) < 0.01f)
            {
                m_Scrollbar.value = mTargetValue;
                mNeedMove = false;
            }
            else
            {
                m_Scrollbar.value = Mathf.SmoothDamp(m_Scrollbar.value, mTargetValue, ref mMoveSpeed, SMOOTH_TIME);
                // The button cleared is the one ChangeValue disabled for this target.
                if (mTargetValue == 0)
                {
                    BackButton.gameObject.onGui().Clear();
                }
                else if (mTargetValue == 1)
                {
                    GoButton.gameObject.onGui().Clear();
                }
            }
        }
    }

    /// <summary>
    /// Restarts easing from zero velocity; the target is stepped by one without a clamp here.
    /// </summary>
    public void GoButtonClick(bool forward)
    {
        MonoSingleton<LevelSounds>.Instance.PlayAudio("btn_click");
        mNeedMove = true;
        mMoveSpeed = 0;
        if (forward)
        {
            mTargetValue++;            
        }
        else
        {
            mTargetValue--;
        }  
        ChangeValue();
    }

    public void OnPointerDown()
    {
        // Stops easing so the user's drag controls the scrollbar.
        mNeedMove = false;
    }

    /// <summary>
    /// Picks the page from where the drag ended, then eases to it from zero velocity.
    /// </summary>
    public void OnPointerUp()
    {
        if (m_Scrollbar.value > mTargetValue + offsetValue)
        {
            mTargetValue++;
        }
        else if (m_Scrollbar.value < mTargetValue - offsetValue)
        {
            mTargetValue--;
        }
        ChangeValue();
        mNeedMove = true;
        mMoveSpeed = 0;
    }

    /// <summary>
    /// Escape passes false, so only a button press plays the click sound.
    /// </summary>
    public void CloseButtonClick(bool playSound)
    {
        if (playSound)
        {
            MonoSingleton<LevelSounds>.Instance.PlayAudio("btn_click");
        }
        Aux_BtnAni.grpOut("HtpButton", null);
        isEw = false;
        Show(false);
    }
}
