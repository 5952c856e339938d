/*
 * Counts clicks on this button and shows an interstitial ad on every clickCount-th click,
 * restarting the count each time it is enabled.
 */
using Mobile.DataBase;
using UnityEngine;
using UnityEngine.EventSystems;

public class ShuffleAdsBtt : MonoBehaviour, IPointerClickHandler
{
    /// <summary>
    /// With the default of 3, ads show on clicks 3, 6, 9 and so on.
    /// </summary>
    public int clickCount = 3;
    private int _nowClickCount; 

    public void OnPointerClick(PointerEventData eventData)
    {
        /// Down Count + 1
        _nowClickCount += 1;
        /// 如果大於指定數量, 強迫刷新影片
        if (_nowClickCount >= clickCount) 
        {
            /// Down Count 歸0
            _nowClickCount = 0;
            /// 顯示影片
            SDKManager.GetInstance().ShowAds_Interstitial_Immedicately(() => { });
        }
    }

    void OnEnable()
    {
        _nowClickCount = 0;
    }
}
