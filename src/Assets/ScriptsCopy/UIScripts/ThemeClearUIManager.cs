/*
 * A singleton for the chapter-clear popup, found in the scene or instantiated inactive from its
 * prefab. OnEnable writes the name of chapter ChapterIndex from GameData into the text child, so
 * ChapterIndex must be set before the panel is activated. Escape closes it only while
 * isThemesClear and UIEventSystem.EnableInput are both true. Closing animates the panel and its
 * button group out, clears isThemesClear and tells ChapterUIPanel to play that chapter's clear
 * animation and the section button animation.
 */
using UnityEngine;
using UnityEngine.UI;

//章节通关弹窗
public class ThemeClearUIManager : MonoBehaviour
{
    private static ThemeClearUIManager _instance;
    private GameObject _scaler;

    public bool isThemesClear = false;
    public int ChapterIndex;

    public static ThemeClearUIManager Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = FindObjectOfType<ThemeClearUIManager>();
                if (_instance == null)
                {
                    _instance = Instantiate(ResourceManager.LoadMono<ThemeClearUIManager>("Prefab/Canvas", ConstConfig.ThemeClearCanvas));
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
        // Indexes runtimeChapters directly, so a ChapterIndex outside the list throws here.
        Scaler.transform.Find(ConstConfig.ThemeClearText).GetComponent<Text>().text =
            MonoSingleton<GameData>.Instance.runtimeChapters[ChapterIndex].chapter.ChapterName;
    }

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape) && UIEventSystem.EnableInput && isThemesClear)
        {
            // Passing false skips the click sound, which is only played for real button presses.
            CloseButtonClick(false);
        }
    }

    public void ShareButtonClick()
    {
        MonoSingleton<LevelSounds>.Instance.PlayAudio("btn_click");
        // Shares a capture from the main camera covering the whole screen.
        SDKManager.GetInstance().Share(Camera.main, new Rect(0, 0, Screen.width, Screen.height));
    }

    public void CloseButtonClick(bool isFlag)
    {
        if (isFlag)
        {
            MonoSingleton<LevelSounds>.Instance.PlayAudio("btn_click");
        }
        UIMovement.GetInstance().UI_MyMoveOut(Scaler);
        Aux_BtnAni.grpOut(ConstConfig.ThemeClearButton);
        // Cleared so Escape cannot trigger a second close while the panel animates out.
        isThemesClear = false;

        //章节界面：通关章节盖章，新章节第一小节解锁
        ChapterUIPanel.Instance.NowChapters[ChapterIndex].head.PlayClearAni();
        ChapterUIPanel.Instance.ShowSectionBttAni();
    }
}
