/*
 * Gives pooled MonoBehaviours a Release that passes the object to the callback set by
 * SetReleaseFun. If no callback was set, or it was set to null, Release destroys the object's
 * GameObject instead.
 */
using System;
using UnityEngine;

/// <summary>
/// 池对象基类：有回收函数时交给池回收，否则直接销毁
/// </summary>
public abstract class BaseMonoPoolObj<T> : MonoBehaviour, IPoolObj<T> where T : BaseMonoPoolObj<T>
{
    private Action<T> _releaseFun;

    public void Release()
    {
        if (_releaseFun != null)
        {
            _releaseFun((T)this);
        }
        else
        {
            Destroy(gameObject);
        }
    }

    public void SetReleaseFun(Action<T> releaseFun)
    {
        _releaseFun = releaseFun;
    }
}
