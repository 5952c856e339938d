/*
 * A lazily created host that survives scene loads and runs coroutines which load a Resources asset
 * asynchronously and pass it, cast to T, to a callback.
 */
using System;
using System.Collections;
using UnityEngine;


public class AsynResourceLoader : MonoBehaviour
{
    static AsynResourceLoader _instance;

    public static AsynResourceLoader Instance
    {
        get
        {
            if (_instance == null)
            {
                GameObject go = new GameObject("AsynResourceLoader");
                DontDestroyOnLoad(go);
                _instance = go.AddComponent<AsynResourceLoader>();
            }
            return _instance;
        }
    }

    // 异步加载 Resources 下的 Prefab，回调传回其根上的组件 T
    public void Load<T>(string resourcesPath, Action<T> onLoaded) where T : Component
    {
        StartCoroutine(LoadAsync(resourcesPath, onLoaded));
    }

    IEnumerator LoadAsync<T>(string resourcesPath, Action<T> onLoaded) where T : Component
    {
        ResourceRequest request = Resources.LoadAsync<T>(resourcesPath);
        yield return request;
        // The callback is always invoked, with null when nothing is found at the path or the asset
        // is not a T.
        onLoaded(request.asset as T);
    }
}
