/*
 * An extension that returns the transform's component of type T, adding one to its GameObject when
 * none exists.
 */
using UnityEngine;

public static class TransformExtension
{
    //获取组件，没有则添加
    public static T GetComponentOrAdd<T>(this Transform t) where T : Component
    {
        T component = t.GetComponent<T>();
        if (component == null)
        {
            component = t.gameObject.AddComponent<T>();
        }
        return component;
    }
}
