/*
 * Finds the scene's component of type T on first use and caches it, searching again whenever the
 * cache reads null.
 */
using UnityEngine;

//全局查找场景中已有的组件
public static class Glb<T> where T : Component
{
    private static T _inst;

    public static T Inst
    {
        get
        {
            if (_inst == null)
            {
                _inst = Object.FindObjectOfType<T>();
            }
            return _inst;
        }
    }
}
