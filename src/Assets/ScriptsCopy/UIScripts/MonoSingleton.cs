/*
 * Gives each subclass T one shared instance. Instance returns the cached instance, then one found
 * in the scene, then a new GameObject named after T.
 */
using UnityEngine;

public abstract class MonoSingleton<T> : MonoBehaviour where T : MonoSingleton<T>
{
    private static T _instance;

    public static T Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = FindObjectOfType<T>();
                if (_instance == null)
                {
                    GameObject go = new GameObject(typeof(T).Name);
                    // Adding the component runs its Awake at once, which sets _instance before the
                    // getter returns it.
                    go.AddComponent<T>();
                }
            }
            return _instance;
        }
    }

    void Awake()
    {
        if (_instance == null)
        {
            _instance = (T)this;
        }
        // A duplicate copy skips Initialize, so only the kept instance initializes.
        if (_instance == this)
        {
            Initialize();
        }
    }

    protected virtual void Initialize()
    {
    }
}
