/*
 * Fronts the game's ad networks, purchases and sharing through one hidden, scene-persistent object
 * that GetInstance creates on first use. Creation adds and initialises the Audience Network
 * manager and then the AdMob manager into m_adsList. Every show and availability query therefore
 * tries Audience Network first and stops at the first success. Purchases and sharing go to the
 * Android activity through call, and Message, Restore and OnIAPComplete pass incoming results to
 * callbacks stored beforehand. Ads are skipped when GameData reports them removed, and
 * interstitials are paced by a play counter and a shared time lock.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SDKManager : MonoBehaviour
{ 
    private static SDKManager instance = null;
    public static SDKManager GetInstance()
    {
        if (instance == null)
        {
            // The object is hidden and kept across scene loads, so the managers and stored
            // callbacks live for the whole session.
            GameObject go = new GameObject("SDKManager");
            go.hideFlags = HideFlags.HideAndDontSave;
            GameObject.DontDestroyOnLoad(go);
            instance = go.AddComponent<SDKManager>();

            // Audience Network goes into the list first, so it is preferred for every ad type.
            m_fbAds = go.AddComponent<FBAdsManager>();
            m_fbAds.InitFBAds(go);
            m_adsList.Add(m_fbAds);

            go.AddComponent<GoogleMobileAds.Common.MobileAdsEventExecutor>();
            m_admob = go.AddComponent<AdmobManager>();
            m_admob.InitAdmob();
            m_adsList.Add(m_admob);

            initFirebase();

            // Calls the time lock once at startup with a short value, under the same key that
            // ShowAds_Interstitial checks and ShowAds_Video resets.
            Common_Expand.isTimeLock("ShowAds_Interstitial", 0.1f);
        }
        return instance;
    }

    private static AdmobManager m_admob;
    private static FBAdsManager m_fbAds;
    /// <summary>
    /// This list holds both managers untyped. Each caller dispatches on the exact runtime type, so
    /// any other type added here would be skipped.
    /// </summary>
    static ArrayList m_adsList = new ArrayList();

    AndroidJavaObject _androidObj;
    AndroidJavaObject Android
    {
        get
        {
            // The activity is resolved once and cached. On any platform other than Android it
            // stays null, so both call overloads do nothing.
            if (_androidObj == null)
            {
                AndroidJavaClass _androidCls = null;
                if (Application.platform == RuntimePlatform.Android)
                    _androidCls = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
                if (_androidCls == null)
                    return null;

                _androidObj = _androidCls.GetStatic<AndroidJavaObject>("currentActivity");
            }
            return _androidObj;
        }
    }

    Action<string> _onFinishBuyFun;

    void Message(string rawStr)
    {
        if (_onFinishBuyFun != null)
        {
            _onFinishBuyFun(rawStr);
        }
    }

    Action<string> _onRestoreFun;
    public void SetRestoreFun(Action<string> fun)
    {
        _onRestoreFun =  fun;

    }

    void Restore(string rawStr)
    {
        Debug.Log("回购："+ rawStr);
        if (_onRestoreFun != null)
        {
            _onRestoreFun(rawStr);
        }
    }

    public  T call<T>(string funcName, params object[] args)
    {
        // Returns default(T) when not on Android or when the Java call throws, so a caller cannot
        // tell a failure from a genuine default result.
        if (Android == null)
            return default(T);
        try
        {
            return Android.Call<T>(funcName,args);

        }
        catch
        {
            return default(T);
        }
    }

    public void call(string funcName, params object[] args)
    {
        if (Android == null)
            return ;
        try
        {
            Android.Call(funcName, args);
        }
        catch
        {
            return;
        }
    }

    /// <summary>
    /// Set by BuyProduct and run once by OnIAPComplete. It is separate from _onFinishBuyFun, which
    /// BuyByProductId sets and Message invokes without clearing.
    /// </summary>
    Action endfun;

    void BuyProduct(string product,Action endfun=null)
    {
        this.endfun = endfun;
        call(Java_Method.Pay, product);
    }

    public void BuyByProductId(string pId,Action<string> onFinishBuy=null)
    {
        // The callback is replaced before the request, so only the latest purchase's handler
        // receives Message results.
        _onFinishBuyFun = onFinishBuy;
        call(Java_Method.Pay, pId);
    }

    void OnIAPComplete()
    {
        if (endfun != null)
        {
            endfun();
            endfun = null;
        }
    }

    public void ShowAds_Banner()
    {
        if (GameData.Instance.isAdsRemove)
            return;
        try
        {
            // Stops at the first network that reports a shown banner. Exceptions from either
            // manager are swallowed, so a failure leaves no banner and logs no error.
            foreach (var a in m_adsList)
            {
                if (a.GetType().Equals(typeof(FBAdsManager)))
                {
                    if ((a as FBAdsManager).ShowAds_Banner())
                    {
                        Debug.Log("显示一个fb banner广告！");
                        break;
                    }
                }
                else if (a.GetType().Equals(typeof(AdmobManager)))
                {
                    if ((a as AdmobManager).ShowAds_Banner())
                    {
                        Debug.Log("显示一个admob banner广告！");
                        break;
                    }
                }
            }
        }
        catch
        {
        }
    }

    public void HideAds_Banner()
    {
        try
        {
            // Every network is told to hide, not only the one showing. For Audience Network this
            // also rebuilds and reloads its banner.
            foreach (var a in m_adsList)
            {
                if (a.GetType().Equals(typeof(FBAdsManager)))
                {
                    (a as FBAdsManager).HideAds_Banner();
                }
                else if (a.GetType().Equals(typeof(AdmobManager)))
                {
                    (a as AdmobManager).HideAds_Banner();
                }
            }
        }
        catch
        {
        }
    }

    /// <summary>
    /// Same as ShowAds_Interstitial, but without the play-count and time-lock check and without
    /// resetting the play counter.
    /// </summary>
    public void ShowAds_Interstitial_Immedicately(Action endfun_inter = null)
    {
        if (GameData.Instance.isAdsRemove)
            return;
        try
        {
            foreach (var a in m_adsList)
            {
                if (a.GetType().Equals(typeof(FBAdsManager)))
                {
                    if ((a as FBAdsManager).ShowAds_Interstitial(endfun_inter))
                    {
                        Debug.Log("显示一个fb插页广告！");
                        break;
                    }
                }
                else if (a.GetType().Equals(typeof(AdmobManager)))
                {
                    if ((a as AdmobManager).ShowAds_Interstitial(endfun_inter))
                    {
                        Debug.Log("显示一个admob插页广告！");
                        break;
                    }
                }
            }
        }
        catch
        {
        }
    }
    public void ShowAds_Interstitial(Action endfun_inter = null)
    {
        if (GameData.Instance.isAdsRemove)
            return;

        // Skips only when both hold: fewer plays than PlayTimes, and isTimeLock returns true for
        // TimeDelay * 60 (300 with the default 5). Reaching PlayTimes alone is enough to attempt a
        // show.
        if (CreateGameLevel.Instance.playTimes < SDKInfo.Inst._AdsInfos.PlayTimes &&
            Common_Expand.isTimeLock("ShowAds_Interstitial", SDKInfo.Inst._AdsInfos.TimeDelay * 60f))
        {
            Debug.Log("ShowAds_Interstitial: skip");
            return;
        }

        try
        {
            foreach (var a in m_adsList)
            {
                if (a.GetType().Equals(typeof(FBAdsManager)))
                {
                    if ((a as FBAdsManager).ShowAds_Interstitial(endfun_inter))
                    {
                        Debug.Log("显示一个fb插页广告！");
                        break;
                    }
                }
                else if (a.GetType().Equals(typeof(AdmobManager)))
                {
                    if ((a as AdmobManager).ShowAds_Interstitial(endfun_inter))
                    {
                        Debug.Log("显示一个admob插页广告！");
                        break;
                    }
                }
            }
            // The counter resets after the loop even when no network showed an ad. It is skipped
            // only if an exception escapes a manager.
            CreateGameLevel.Instance.playTimes = 0;
        }
        catch
        {
        }
    }

    public bool IsVideoLock()
    {
        // Seconds since 1970 on local DateTime.Now, the same basis that
        // ResetLastVideoShowTimeStamp stores. Returns false once the gap exceeds ShopVideoDelay *
        // 6, which is 30 seconds with the default 5. With no stored stamp, the default 0 makes the
        // gap huge, so the lock is open.
        int ts = (int)Convert.ToInt64((DateTime.Now - new DateTime(1970, 1, 1)).TotalSeconds);
        if (ts - PlayerPrefs.GetInt("LastVideoShowTimeStamp", 0) > SDKInfo.Inst._AdsInfos.ShopVideoDelay * 6)
            return false;
        return true;
    }

    public void ResetLastVideoShowTimeStamp()
    {
        PlayerPrefs.SetInt("LastVideoShowTimeStamp", (int)Convert.ToInt64((DateTime.Now - new DateTime(1970, 1, 1)).TotalSeconds));
    }

    public bool HasInterstitial()
    {
        try
        {
            // True as soon as any network reports an interstitial ready, checked in list order.
            foreach (var a in m_adsList)
            {
                if (a.GetType().Equals(typeof(FBAdsManager)))
                {
                    if ((a as FBAdsManager).HasInterstitial())
                        return true;
                }
                else if (a.GetType().Equals(typeof(AdmobManager)))
                {
                    if ((a as AdmobManager).HasInterstitial())
                        return true;
                }
            }
            return false;
        }
        catch (Exception e)
        {
            throw e;
        }
    }

    public bool HasVideo()
    {
        try
        {
            // Checks in list order and returns at the first network with a video. The Audience
            // Network check also sends a load request when it finds none.
            foreach (var a in m_adsList)
            {
                if (a.GetType().Equals(typeof(FBAdsManager)))
                {
                    if ((a as FBAdsManager).HasVideo())
                        return true;
                }
                else if (a.GetType().Equals(typeof(AdmobManager)))
                {
                    if ((a as AdmobManager).HasVideo())
                        return true;
                }
            }
            return false;
        }
        catch (Exception e)
        {
            throw e;
        }
    }

    public void ShowAds_Video(Action endFun)
    {
        // With IsRewardImmediate set, the reward runs now and endFun becomes null. The networks
        // then get no callback, and the reward is granted even if no ad shows.
        if (SDKInfo.Inst._AdsInfos.IsRewardImmediate && endFun != null)
        {
            endFun();
            endFun = null;
        }

        try
        {
            foreach (var a in m_adsList)
            {
                if (a.GetType().Equals(typeof(FBAdsManager)))
                {
                    if ((a as FBAdsManager).ShowAds_Video(endFun))
                    {
                        Debug.Log("显示一个fb视频广告！");
                        // A shown video resets the same time lock that ShowAds_Interstitial
                        // checks.
                        Common_Expand.ResetTimeLock("ShowAds_Interstitial");
                        return;
                    }
                }
                else if (a.GetType().Equals(typeof(AdmobManager)))
                {
                    if ((a as AdmobManager).ShowAds_Video(endFun))
                    {
                        Debug.Log("显示一个admob视频广告！");
                        Common_Expand.ResetTimeLock("ShowAds_Interstitial");
                        return;
                    }
                }
            }
        }
        catch
        {
        }

        // Reached only when no network showed a video. HasVideo is called for its side effect: the
        // Audience Network manager requests a new video if none is ready.
        HasVideo();
    }

    public void Share(Camera mCamera,Rect mRect)
    {
        StartCoroutine(CaptureByCamera(mCamera, mRect));
    }

    public static IEnumerator CaptureByCamera(Camera mCamera,Rect mRect)
    {
        // 等待渲染线程结束
        yield return new WaitForEndOfFrame();
        // Runs after the frame finishes rendering. The file is always screen.png in
        // persistentDataPath, so each share overwrites the previous image.
        string path = Application.persistentDataPath + "/";
        string name = "screen.png";
        string content= SDKInfo.Inst.ShareContent + "\r\n" + SDKInfo.Inst.APPURL;

        string mFileName = path + name;

        // 初始化RenderTexture
        RenderTexture mRender = new RenderTexture((int)mRect.width, (int)mRect.height, 0);
        // 设置相关相机的targetTexture为rt, 并手动渲染相关相机
        mCamera.targetTexture = mRender;
        // The camera renders into a RenderTexture the size of mRect. ReadPixels then copies mRect
        // from the active RenderTexture to the texture's origin.
        mCamera.Render();
        RenderTexture.active = mRender;
        Texture2D mTexture = new Texture2D((int)mRect.width, (int)mRect.height, TextureFormat.RGB24, false);
        mTexture.ReadPixels(mRect, 0, 0);//注意，这个时候，他是从RenderTexture.active中读取像素
        mTexture.Apply();
        //ps: 重置相关参数，以使用camera继续在屏幕上显示
        mCamera.targetTexture = null;
        // Restoring targetTexture and the active texture lets the camera draw to the screen again.
        // Both temporary textures are destroyed once their data is copied.
        RenderTexture.active = null;
        GameObject.Destroy(mRender);
        //ps: 最后将这些纹理数据，成一个png图片文件
        byte[] bytes = mTexture.EncodeToPNG();
        GameObject.Destroy(mTexture);
        System.IO.File.WriteAllBytes(mFileName, bytes);

        // The Java side receives the share text (ShareContent, a CRLF, then APPURL), the folder
        // with a trailing slash, and the file name as separate arguments.
        GetInstance().call(Java_Method.Share, content, path, name);
    }

    /// <summary>
    /// Enables analytics collection, records the sign-up method as Google and uses the device's
    /// unique identifier as the user ID. It runs once, from GetInstance.
    /// </summary>
    static void initFirebase()
    {
        Firebase.Analytics.FirebaseAnalytics.SetAnalyticsCollectionEnabled(true);
        Firebase.Analytics.FirebaseAnalytics.SetUserProperty(Firebase.Analytics.FirebaseAnalytics.UserPropertySignUpMethod, "Google");
        //穿唯一的设备号
        Firebase.Analytics.FirebaseAnalytics.SetUserId(SystemInfo.deviceUniqueIdentifier);
    }
}
