/*
 * Singleton controller for the collection canvas. It is found in the scene, instantiated from a
 * prefab, or preloaded asynchronously and left inactive. On Start it builds a three-column grid
 * with one thumbnail and one name label per runtime chapter. Names of chapters before the solved
 * chapter index get a different color. Each enable writes a solved/total count. Closing by button
 * or Escape slides the root out, clears isCollection and plays the exit animation for the
 * CollectionButton group.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class CollectionUIManager : MonoBehaviour
{
    private static CollectionUIManager _instance;

    public GameObject content;
    public GameObject root;
    public Text resultTxt;

    private bool isClosing = false;

    /// <summary>
    /// Set true by CollectionButton when the panel opens and false when it closes.
    /// </summary>
    public bool isCollection = false;

    private GameObject _scaler;

    /// <summary>
    /// Found by child name the first time it is read, then cached.
    /// </summary>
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

    public static CollectionUIManager Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = FindObjectOfType<CollectionUIManager>();
                if (_instance == null)
                {
                    _instance = Instantiate(ResourceManager.LoadMono<CollectionUIManager>("Prefab/Canvas", "CollectionCanvas"));
                    _instance.gameObject.SetActive(false);
                }
            }
            return _instance;
        }
    }

    /// <summary>
    /// 异步加载Prefab
    /// </summary>
    /// <returns></returns>
    public static IEnumerator AsyPreLoad()
    {
        if (_instance == null)
        {
            var wait = true;
            string path = "Prefab/Canvas/CollectionCanvas";
            AsynResourceLoader.Instance.Load<CollectionUIManager>(path, (obj) =>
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

    void Awake()
    {

        // Only the first instance registers itself and sets the canvas camera.
        if (_instance == null)
        {
            _instance = this;
            Initialize();
        }
    }

    void Initialize()
    {
        GetComponent<Canvas>().worldCamera = Camera.main;
    }

    void Start()
    {
        // Both prefabs are loaded once here and instantiated once per chapter below.
        var collImage = (GameObject)ResourceManager.LoadObject("Prefab", "Collection");
        var scrollTxt = (GameObject)ResourceManager.LoadObject("Prefab", "CollectionText");

        //创建缩略图
        for (int i = 0; i < GameData.Instance.runtimeChapters.Count; i++)
        {
            var go = Instantiate(collImage);
            go.transform.SetParent(content.transform);
            go.transform.localScale = Vector3.one;
            var collection = go.GetComponent<CollectionImage>();
            // Grid position comes from the index. For i = 4: column 1 and row 1, so the thumbnail
            // goes to (-192 + 207, 282 - 198) = (15, 84).
            var column = i % 3;
            var row = i / 3;
            collection.transform.GetComponent<RectTransform>().anchoredPosition = new Vector2(-192 + column * 207, 282 - row * 198);
            collection.ChapterIndex = i;
            collection.ExcuteThemes();
        }

        for (int i = 0; i < GameData.Instance.runtimeChapters.Count; i++)
        {
            //计算是第几行第几列
            var column = i % 3;
            var row = i / 3;
            var go = Instantiate(scrollTxt);
            go.transform.SetParent(content.transform);
            go.transform.localScale = Vector3.one;
            // Labels use their own offsets and spacing. For i = 4 this gives (-206 + 208, -181 -
            // 199) = (2, -380).
            go.GetComponent<RectTransform>().anchoredPosition = new Vector2(-206 + column * 208, -181 - row * 199);
            go.GetComponent<Text>().text = GameData.Instance.runtimeChapters[i].chapter.ChapterName;
            // Chapters with an index below solvedLevel.ChapterIndex get the first color; the
            // current and later chapters get the second.
            if (i < GameData.Instance.solvedLevel.ChapterIndex)
            {
                go.GetComponent<Text>().color = new Color32(251, 254, 32, 255);
            }
            else
            {
                go.GetComponent<Text>().color = new Color32(218, 197, 150, 255);
            }
        }
    }

    void OnEnable()
    {
        // For example, it shows 3/10 when solvedLevel.ChapterIndex is 3 and there are 10 chapters.
        var total = GameData.Instance.runtimeChapters.Count;
        var found = GameData.Instance.solvedLevel.ChapterIndex;
        resultTxt.text = string.Empty;
        resultTxt.text = string.Format("{0}/{1}", found, total);
        isClosing = false;
    }

    void Update()
    {
        // isClosing stops repeated Escape presses from closing again until the panel is
        // re-enabled.
        if (Input.GetKeyDown(KeyCode.Escape) && UIEventSystem.EnableInput && !isClosing)
        {
            OnCloseButton(false);
        }
    }

    public void OnCloseButton(bool isClick)
    {
        if (isClick)
            LevelSounds.Instance.PlayAudio("btn_click");
        UIMovement.GetInstance().UI_MyMoveOut(root);
        isClosing = true;
        Instance.isCollection = false;
        Aux_BtnAni.grpOut("CollectionButton", null);
    }

    public void Show(bool value)
    {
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
