/*
 * Static extension helpers shared across the game: 2D rotation, Spine animation length, random
 * picks, lenient lookups with type conversion, throttling by string key, delayed calls,
 * per-GameObject user data, enum positions, timing and small UI setters. Time locks, timers, user
 * data and the enum cache live in static dictionaries for the whole run. User data entries stay
 * there until gc removes the ones whose objects were destroyed.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;


public static class Common_Expand
{
    // vector2
    public static Vector2 rotate(this Vector2 v, float a)
    {
        // Rotates counterclockwise by a degrees, in double precision: (1, 0) rotated by 90 gives
        // about (0, 1).
        a *= Mathf.Deg2Rad;
        double cos = Math.Cos(a);
        double sin = Math.Sin(a);
        double nx = v.x * cos - v.y * sin;
        double ny = v.x * sin + v.y * cos;
        return new Vector2((float)nx, (float)ny);
    }

    public static Vector3 rotateZ(this Vector3 v, float a)
    {
        // Rotates x and y about the z axis and keeps z.
        a *= Mathf.Deg2Rad;
        double cos = Math.Cos(a);
        double sin = Math.Sin(a);
        double nx = v.x * cos - v.y * sin;
        double ny = v.x * sin + v.y * cos;
        return new Vector3((float)nx, (float)ny, v.z);
    }

    // Spine duration
    public static float getDuration(this Spine.AnimationState state, string aniName)
    {
        Spine.Animation ani = state.Data.skeletonData.FindAnimation(aniName);
        if (ani == null)
            throw new ArgumentException("Animation not found: " + aniName);
        return ani.duration;
    }

    // 从数组中随机返回一个成员
    public static T randGet<T>(this T[] list)
    {
        if (list.Length == 0)
            return default(T);
        // Random.Range with int bounds excludes the maximum, so idx falls in 0..Length-1.
        int idx = UnityEngine.Random.Range(0, list.Length);
        return list[idx];
    }

    // 从数组中随机返回一个成员
    public static T randGet<T>(this List<T> list)
    {
        if (list.Count == 0)
            return default(T);

        int idx = UnityEngine.Random.Range(0, list.Count);
        return list[idx];
    }

    // 字典尝试获取某key的val,如不存在返回默认值
    public static T getVal<T>(this IDictionary<string, T> dict, string key, T defVal)
    {
        T val;
        if (dict.TryGetValue(key, out val))
            return val;
        return defVal;
    }

    // obj[]数组尝试获取T val,如不存在返回默认值
    public static T getVal<T>(this object[] list, int index, T defVal)
    {
        // Null and non-primitive values are cast straight to T. Primitives and strings are
        // converted to defVal's runtime type, so "5" with defVal 0 gives 5. A failed cast or
        // conversion, such as "x" to int, returns defVal.
        if (index < 0 || index > list.Length - 1)
            return defVal;

        object val = list[index];
        try
        {
            switch (Convert.GetTypeCode(val))
            {
                case TypeCode.Empty:
                case TypeCode.Object:
                    return (T)val;
                default:
                    return (T)Convert.ChangeType(val, defVal.GetType());
            }
        }
        catch
        {
            return defVal;
        }
    }

    // 数组中是否存在某成员
    public static bool contains<T>(this T[] list, T val)
    {
        for (int i = 0; i < list.Length; i++)
        {
            // object.Equals accepts null on either side.
            if (object.Equals(val, list[i]))
                return true;
        }
        return false;
    }

    private static Dictionary<string, float> _timeLockList = new Dictionary<string, float>(32);
    // 按(string,timeLock)统计时间戳，判断时间间隔是否够某个数
    public static bool isTimeLock(this string key, float lockTime = 1f)
    {
        // Returns true while fewer than lockTime seconds have passed since this key last returned
        // false, and only false results record a time. With lockTime 1, calls at 10.0, 10.4 and
        // 11.2 return false, true, false.
        float preTime;
        if (!_timeLockList.TryGetValue(key, out preTime))
            preTime = -3600;

        float nowTime = Time.realtimeSinceStartup;
        float diffTime = nowTime - preTime;
        if (diffTime < lockTime)
            return true;

        _timeLockList[key] = Time.realtimeSinceStartup;
        return false;
    }
    public static void ResetTimeLock(this string key)
    {
        // Restarts the window only for keys already seen.
        if (_timeLockList.ContainsKey(key))
            _timeLockList[key] = Time.realtimeSinceStartup;
    }

    // log View 
    public static void logConsole(this object obj, Color color = default(Color), bool cls = false)
    {
        DebugConsole.log(obj, color, cls);
    }
    private static Dictionary<GameObject, object> _userDataDict = new Dictionary<GameObject, object>(128);

    // 延时 func, delayTime 的单位为秒，浮点结果
    public static void delayCall(this MonoBehaviour obj, Action func, float delayTime)
    {
        if (func == null || obj == null) return;
        // A delay of exactly 0 runs func at once. Otherwise a DOTween tween on a dummy int calls
        // func on completion, unless obj has been destroyed by then.
        if (delayTime == 0)
        {
            func();
            return;
        }
        int timer = 0;
        DOTween.To(() => timer, x => timer = x, 1, delayTime).OnComplete(() =>
        {
            if (obj == null)
            { Debug.Log("dotween 延时对象不在了！"); return; }
            func();
        });
    }

    private static IEnumerator coDelayCall(Action func, float delayTime)
    {
        yield return new WaitForSeconds(delayTime);
        func();
    }

    // 延时 func, frameNum次数为帧，整型值
    public static void delayCall(this MonoBehaviour obj, Action func, int frameNum)
    {
        if (func == null) return;
        // An int argument picks this overload and counts frames: delayCall(f, 2) waits two frames,
        // while delayCall(f, 2f) waits two seconds.
        obj.StartCoroutine(coDelayCallFrame(func, frameNum));
    }

    private static IEnumerator coDelayCallFrame(Action func, int frameNum)
    {
        // Values below 1 still wait one frame.
        if (frameNum < 1)
            frameNum = 1;
        for (int tc = 0; tc < frameNum; ++tc)
            yield return null;
        func();
    }

    // 清理一些垃圾数据入口
    public static void gc()
    {
        // Iterates a copy because removing entries while enumerating the dictionary itself throws;
        // destroyed GameObjects compare equal to null.
        var dd = new Dictionary<GameObject, object>(_userDataDict);
        foreach (var kvp in dd)
        {
            if (kvp.Key == null)
                _userDataDict.Remove(kvp.Key);
        }
    }

    // 按T返回userdata,类型不匹配用默认值
    public static T getUserdata<T>(this GameObject obj, T defVal)
    {
        object val;
        if (!_userDataDict.TryGetValue(obj, out val))
            return defVal;

        try
        {
            switch (Convert.GetTypeCode(val))
            {
                case TypeCode.Empty:
                case TypeCode.Object:
                    return (T)val;
                default:
                    return (T)Convert.ChangeType(val, defVal.GetType());
            }
        }
        catch
        {
            return defVal;
        }
    }

    // 返回任何类型的userdata，未找到返回默认值，可以是null
    public static object getUserdata(this GameObject obj, object defVal)
    {
        object val;
        if (!_userDataDict.TryGetValue(obj, out val))
            return defVal;

        return val;
    }

    // 保存任何类型的userdata
    public static void setUserdata(this GameObject obj, object val)
    {
        _userDataDict[obj] = val;
    }

    // 设置图片透明度
    public static void setAlpha(this Graphic graphic, float a)
    {
        // color is a struct returned by value, so it is changed locally and then assigned back.
        Color color = graphic.color;
        color.a = a;
        graphic.color = color;
    }


    // init ary can use loop
    public static void init<T>(this T[] list, T val)
    {
        for (int i = 0; i < list.Length; i++)
            list[i] = val;
    }

    // 删除go
    public static void destroy(this GameObject obj)
    {
        UnityEngine.Object.Destroy(obj);
    }

    // label 赋值
    public static void setLabel(this GameObject obj, string key, string val)
    {
        Transform tf = obj.transform.Find(key);
        if (tf == null) return;
        Text label = tf.GetComponent<Text>();
        if (label == null) return;
        label.text = val;
    }

    // color (without alpha)
    public static void parseWithoutA(this Color newColor, ref Color targetColor)
    {
        // If every channel is under 0.005, targetColor is left unchanged. Otherwise only r, g and
        // b are copied, and targetColor keeps its alpha.
        if (newColor.r < 0.005f && newColor.g < 0.005f && newColor.b < 0.005f)
            return;
        targetColor.r = newColor.r;
        targetColor.g = newColor.g;
        targetColor.b = newColor.b;
    }


    // enum 属性扩展
    private static Dictionary<Type, Dictionary<int, int>> _enumInfoBuf = new Dictionary<Type, Dictionary<int, int>>(32);
    /// <summary>
    /// Caches, per enum type, each member's int value mapped to its position in Enum.GetValues
    /// order. Members that share a value count once.
    /// </summary>
    private static Dictionary<int, int> getEnumInfo(Type eType)
    {
        Dictionary<int, int> idxDict;
        if (!_enumInfoBuf.TryGetValue(eType, out idxDict))
        {
            Array nameList = Enum.GetValues(eType);
            idxDict = new Dictionary<int, int>(nameList.Length);
            for (int i = 0; i < nameList.Length; ++i)
                idxDict[(int)nameList.GetValue(i)] = i;
            _enumInfoBuf[eType] = idxDict;
        }
        return idxDict;
    }
    // 枚举类型成员的数量
    public static int enumCount(this Enum e)
    {
        Type eType = e.GetType();
        Dictionary<int, int> idxDict = getEnumInfo(eType);
        return idxDict.Count;
    }
    // 枚举类型成员的顺位
    public static int enumIndex(this Enum e)
    {
        Type eType = e.GetType();
        Dictionary<int, int> idxDict = getEnumInfo(eType);
        if (idxDict.Count < 1)
            return -1;
        // For an enum { A = 0, B = 5, C = 10 }, C gives 2.
        return idxDict[Convert.ToInt32(e)];
    }

    // ----------------- [一些在关卡中嵌入的调试环境设置] -------------------

    private static Dictionary<string, float> _dTimeList = new Dictionary<string, float>(16);
    public static void timeStart(this string key)
    {
        _dTimeList[key] = Time.realtimeSinceStartup;
    }
    public static float timeEnd(this string key)
    {
        // A key that was never started reads as 0, so the result is the time since startup.
        _dTimeList.TryGetValue(key, out float old);
        var cur = Time.realtimeSinceStartup - old;
        logConsole(cur);
        return cur;
    }

    // setChild...Active
    public static void setChildrenActive(this GameObject obj, bool b)
    {
        Transform objTr = obj.transform;
        int num = objTr.childCount;
        for (int i = 0; i < num; i++)
        {
            Transform tr = objTr.GetChild(i);
            // Only direct children are touched, and SetActive is called only where the state
            // differs.
            if (tr.gameObject.activeSelf != b)
                tr.gameObject.SetActive(b);
        }
    }

    //int to bool
    public static bool IntToBool(int value)
    {
        return value == 0 ? false : true;
    }

    // bool to int
    public static int BoolToInt(bool value)
    {
        return value ? 1 : 0;
    }

    //获取onGui
    public static GuiEvt onGui(this GameObject obj)
    {
        GuiEvt evt = obj.GetComponent<GuiEvt>();
        // Reuses an existing GuiEvt, so repeated calls share one set of subscriptions.
        if (evt == null)
            evt = obj.AddComponent<GuiEvt>();
        return evt;
    }
}
