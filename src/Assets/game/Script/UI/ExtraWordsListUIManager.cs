/*
 * Holds the extra-words list canvas as a lazily created singleton, in the same way as the
 * extra-words panel. Instance reuses a scene object or instantiates the ExtraWordsListCanvas
 * prefab in an inactive state, and AsyPreLoad loads it asynchronously ahead of time.
 * ExtraWordsList reaches the WordsImage container through ExtraWordsListImage.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ExtraWordsListUIManager : MonoBehaviour {

    private static ExtraWordsListUIManager _instance;
    public static ExtraWordsListUIManager Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = FindObjectOfType(typeof(ExtraWordsListUIManager)) as ExtraWordsListUIManager;
                if (_instance == null)
                {
                    _instance = GameObject.Instantiate(ResourceManager.LoadMono<ExtraWordsListUIManager>("Prefab/Canvas", "ExtraWordsListCanvas"));
                    _instance.gameObject.SetActive(false);
                }
            }
            return _instance;
        }
    }


    #region AsyPreLoad
    /// <summary>
    /// Yields every frame until the asynchronous load callback fires. The callback instantiates the
    /// canvas inactive unless Instance already created one in the meantime.
    /// </summary>
    public static IEnumerator AsyPreLoad()
    {
        if (_instance == null)
        {
            bool wait = true;
            string path = string.Format("{0}/{1}", "Prefab/Canvas", "ExtraWordsListCanvas");
            AsynResourceLoader.Instance.Load<ExtraWordsListUIManager>(path, (ExtraWordsListUIManager obj) =>
            {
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
    #endregion


    private GameObject _extraWordsListImage;
    /// <summary>
    /// Cached after the first lookup. It throws if the child ExtraWordsListImage is missing.
    /// </summary>
    public GameObject ExtraWordsListImage
    {
        get
        {
            if (_extraWordsListImage == null)
            {
                _extraWordsListImage = transform.Find("ExtraWordsListImage").gameObject;
            }
            return _extraWordsListImage;
        }
    }

    /// <summary>
    /// Only the first instance registers itself and binds the canvas to the main camera.
    /// </summary>
    void Awake()
    {
        if (_instance == null)
        {
            _instance = this;
            this.Initialize();
        }

    }

    void Initialize()
    {
        GetComponent<Canvas>().worldCamera = Camera.main;
    }
}
