/*
 * Pools instances of a prefab component under root. GetFromPool takes the most recently freed
 * instance, or else instantiates one and gives it Recycle as its release callback. Recycle hides
 * an instance, reparents it to root and lists it as free, ignoring a repeat release. With ban set,
 * a release destroys the object and drops it from both lists instead.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// MonoBehaviour 对象池，回收的对象隐藏并挂回 root 下
/// </summary>
public class MonoObjPool<T> where T : MonoBehaviour, IPoolObj<T>
{
    public Transform root;
    public T pre;
    /// <summary>
    /// 禁用池：回收时直接销毁
    /// </summary>
    public bool ban;

    private List<T> _allObjs = new List<T>();
    private List<T> _freeObjs = new List<T>();

    public T GetFromPool()
    {
        T obj;
        // A reused instance comes back inactive under root, so activating and placing it is left
        // to the caller.
        if (_freeObjs.Count > 0)
        {
            obj = _freeObjs[_freeObjs.Count - 1];
            _freeObjs.RemoveAt(_freeObjs.Count - 1);
        }
        else
        {
            obj = Object.Instantiate(pre, root);
            obj.SetReleaseFun(Recycle);
            _allObjs.Add(obj);
        }
        return obj;
    }

    public void ReleaseAll()
    {
        // Runs backwards because, with ban set, each Recycle removes the object from _allObjs
        // during the loop.
        for (int i = _allObjs.Count - 1; i >= 0; i--)
        {
            Recycle(_allObjs[i]);
        }
    }

    private void Recycle(T obj)
    {
        if (ban)
        {
            _allObjs.Remove(obj);
            _freeObjs.Remove(obj);
            // 池的拥有者销毁时，对象可能已随之销毁
            if (obj != null)
            {
                Object.Destroy(obj.gameObject);
            }
            return;
        }
        // 同一对象重复回收时忽略
        if (_freeObjs.Contains(obj))
        {
            return;
        }
        obj.gameObject.SetActive(false);
        obj.transform.SetParent(root);
        _freeObjs.Add(obj);
    }
}
