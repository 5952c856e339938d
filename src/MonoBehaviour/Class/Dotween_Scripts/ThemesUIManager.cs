/*
 * Runs the theme selection screen: a canvas with one ThemeUIItemBtt per configured theme plus a
 * Coming soon row. The instance comes from the scene, from a prefab load in Instance, or from
 * AsyPreLoad, and a loaded instance starts hidden. Start sizes the panel to the number of rows and
 * places the buttons from the top down. Choosing a theme moves the highlight, loads the theme,
 * stores it in GameData and PlayerPrefs, and asks ThemesUIGamePlay to restyle registered objects.
 * Show and OnButtonClose slide the root in and out, and Escape closes the screen while isThemes is
 * true.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System;
using Spine.Unity;
using DG.Tweening;

public class ThemesUIManager : MonoBehaviour
{
    private static ThemesUIManager _instance;
    public static ThemesUIManager Instance
    {
        get
        {
            // Prefers an instance already in the scene; otherwise it clones the prefab and hides
            // it.
            if (_instance == null)
            {
                _instance = FindObjectOfType<ThemesUIManager>();
                if (_instance == null)
                {
                    _instance = Instantiate(ResourceManager.LoadMono<ThemesUIManager>("Prefab/Canvas", "ThemesCanvas"));
                    _instance.gameObject.SetActive(false);
                }

            }
            return _instance;
        }
    }
    //预加载主题界面
    public static IEnumerator AsyPreLoad()
    {
        // Does nothing if an instance exists; otherwise it yields each frame until the async
        // load's callback has run. The callback instantiates only if no instance appeared in the
        // meantime from Awake or Instance.
        if (_instance == null)
        {
            bool wait = true;
            string path = "Prefab/Canvas/ThemesCanvas";
            AsynResourceLoader.Instance.Load<ThemesUIManager>(path, (obj) =>
            {
                if (_instance == null)
                {
                    _instance = Instantiate(obj);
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
    //使用单例模式，解决类重复问题
    void Awake()
    {
        // The first instance to wake becomes the singleton, but Initialize runs on every instance.
        if (_instance == null)
        {
            _instance = this;
        }
        Initialize();
    }

    public GameObject root;
    public RectTransform ThemesImage;
    public RectTransform ThemesHeadBg;
    public RectTransform ThemesTitleText;
    public RectTransform ShadowImage;
    public RectTransform ClipImage;
    public RectTransform HeadBgImage;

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
    public ThemeUIItemBtt itemBttPre;
    public GameObject comeSoonBtt;
    public bool isThemes;

    private GameObject _scaler;

    private List<string> themesContents = new List<string>();

    private float initTop = 0;
    private float initHeight = 300;
    private float initOffsetY = 160;
    private float btnHeight = 145;
    private float spacing;

    private float wordSize = 85;

    private List<GameObject> buttons = new List<GameObject>();
    private ThemeUIItemBtt _nowThemeBtt;

    void Initialize()
    {
        // Needs at least two cameras in Camera.allCameras, or the index throws.
        GetComponent<Canvas>().worldCamera = Camera.allCameras[1];
        themesContents.Add("EASTER");
        themesContents.Add("CLASSIC");
        themesContents.Add("Coming soon");

    }

    // Use this for initialization
    void Start()
    {
        itemBttPre.gameObject.SetActive(false);

        // One row per theme plus the Coming soon row. With spacing 0 and two themes, length is 3,
        // sizeY = 300 + 2*145 = 590, and initTop = 295 - 160 = 135.
        int length = ThemeGroupConfig.Instance.themes.Count + 1;
        float sizeY = initHeight + (length - 1) * btnHeight + (length - 1) * spacing;
        ThemesImage.GetComponent<RectTransform>().sizeDelta = new Vector2(678, sizeY);
        HeadBgImage.GetComponent<RectTransform>().anchoredPosition = new Vector2(74, sizeY / 2 + 85);
        ThemesHeadBg.GetComponent<RectTransform>().anchoredPosition3D = new Vector2(0, sizeY / 2);
        ThemesTitleText.GetComponent<RectTransform>().anchoredPosition = new Vector2(25, sizeY / 2 + 4);
        ShadowImage.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, -sizeY / 2);
        initTop = sizeY / 2 - initOffsetY;
        //创建主题按钮
        for (int i = 0; i < ThemeGroupConfig.Instance.themes.Count; i++)
        {
            ThemeConfig config = ThemeGroupConfig.Instance.themes[i];
            CreateThemeItem(config, i);
        }
        UpdateComeSoonBttPos(ThemeGroupConfig.Instance.themes.Count);
    }

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape) && UIEventSystem.EnableInput && isThemes)
        {
            OnButtonClose();
        }
    }

    void UpdateComeSoonBttPos(int index)
    {
        // The button goes in the row after the last theme: with two themes and the numbers above,
        // top = 135 - 2*145 = -155.
        float top = initTop - index * btnHeight - index * spacing;
        comeSoonBtt.transform.SetParent(root.transform);
        comeSoonBtt.transform.localScale = Vector3.one;
        RectTransform tran = (RectTransform)comeSoonBtt.transform;
        tran.anchoredPosition3D = new Vector3(0, top, 0);
    }

    void CreateThemeItem(ThemeConfig theme, int index)
    {
        ThemeUIItemBtt itemBtt = GameObject.Instantiate(itemBttPre, root.transform);
        itemBtt.SetWord(theme.type, theme.alias);
        itemBtt.gameObject.SetActive(true);
        itemBtt.onClick = OnThemeItemSelect;
        // Row i sits i*(btnHeight+spacing) below initTop, giving 135 and then -10.
        float top = initTop - index * btnHeight - index * spacing;
        RectTransform tran = (RectTransform)itemBtt.transform;
        tran.anchoredPosition3D = new Vector3(0, top, 0);
        // The button for ThemeManager.NowTheme starts highlighted and is remembered so a later
        // selection can clear it.
        if (theme == ThemeManager.NowTheme)
        {
            itemBtt.HighLight(true);
            _nowThemeBtt = itemBtt;
        }
        else
        {
            itemBtt.HighLight(false);
        }
    }


    void OnThemeItemSelect(ThemeUIItemBtt btt)
    {
        MonoSingleton<LevelSounds>.Instance.PlayAudio("btn_click");
        if (_nowThemeBtt != null)
        {
            _nowThemeBtt.HighLight(false);
        }
        _nowThemeBtt = btt;
        btt.HighLight(true);
        ThemeManager.LoadTheme(_nowThemeBtt.ThemeType);
        ThemesState selectedState;
        // The theme type is cast straight to ThemesState, so type values must match that enum.
        // GameData's state is set before the switch calls because those methods read it, and the
        // name is saved under the "ThemesState" PlayerPrefs key.
        selectedState = (ThemesState)_nowThemeBtt.ThemeType;
        MonoSingleton<GameData>.Instance.Themes.ThemesState = selectedState;
        PlayerPrefs.SetString("ThemesState", selectedState.ToString());

        MonoSingleton<ThemesUIGamePlay>.Instance.SwitchingThemes();
        MonoSingleton<ThemesUIGamePlay>.Instance.SwitchingAniThemes();

    }

    public void OnButtonClose()
    {
        MonoSingleton<LevelSounds>.Instance.PlayAudio("btn_click");
        Show(false);
        Aux_BtnAni.grpOut("ThemesState");
        // Clearing isThemes stops Update from closing again on Escape.
        isThemes = false;
    }

    public void Show(bool value)
    {

        // UIMovement animates root in when value is true and out otherwise.
        if (value)
        {
            UIMovement.GetInstance().UI_MyMoveIn(root);
        }
        else
        {
            UIMovement.GetInstance().UI_MyMoveOut(root);
        }

    }

}
