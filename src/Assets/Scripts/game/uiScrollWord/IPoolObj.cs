using System;

/// <summary>
/// 可被 MonoObjPool 回收的对象
/// </summary>
public interface IPoolObj<T>
{
    void Release();
    void SetReleaseFun(Action<T> releaseFun);
}
