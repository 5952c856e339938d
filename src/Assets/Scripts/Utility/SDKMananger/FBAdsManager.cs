/*
 * Wraps the Audience Network banner, interstitial and rewarded video ads that are tied to one host
 * GameObject. InitFBAds must run first. It stores the object that each ad registers with, then
 * starts the first load of every format using placement IDs from SDKInfo. Each load callback sets
 * a ready flag for its format, and the Show methods check that flag. Interstitial and video
 * requests for the next ad come from the close and complete callbacks. An action passed to a Show
 * method is kept in a field, run at most once, then cleared.
 */
using System;
using UnityEngine;
using AudienceNetwork;

public class FBAdsManager : MonoBehaviour
{
    private AdView adView;
    private GameObject sdk_gameObject;
    private InterstitialAd interstitialAd;
    private RewardedVideoAd rewardedVideoAd;

    /// <summary>
    /// These flags are set only by the DidLoad callbacks. The show methods clear the interstitial
    /// and video flags. The banner flag is cleared when the view is disposed.
    /// </summary>
    private bool isLoaded_video = false;
    private bool isLoaded_banner = false;
    private bool isLoaded_inter = false;

    /// <summary>
    /// Pending caller actions. endFun_Inter runs when an interstitial closes, and endFun runs only
    /// when a rewarded video completes.
    /// </summary>
    private Action endFun_Inter;
    private Action endFun;

    public void InitFBAds(GameObject go)
    {
        sdk_gameObject = go;
        initBanner();
        initInterstitial();
        initRewardedVideo();
    }

    private void initBanner()
    {
        adView = new AdView(SDKInfo.Inst._AdsInfos.BannerID_FB, AdSize.BANNER_HEIGHT_50);

        // Registration needs sdk_gameObject, so InitFBAds assigns it before calling this method.
        adView.Register(sdk_gameObject);

        // Set delegates to get notified on changes or when the user interacts with the ad.
        adView.AdViewDidLoad = delegate ()
        {
            Debug.Log("Ad view loaded.");
            isLoaded_banner = true;
        };
        adView.AdViewDidFailWithError = delegate (string error)
        {
            Debug.Log("Ad view failed to load with error: " + error);
        };
        adView.AdViewWillLogImpression = delegate ()
        {
            Debug.Log("Ad view logged impression.");
        };
        adView.AdViewDidClick = delegate ()
        {
            Debug.Log("Ad view clicked.");
        };

        // Initiate a request to load an ad.
        adView.LoadAd();
    }

    private void initInterstitial()
    {
        interstitialAd = new InterstitialAd(SDKInfo.Inst._AdsInfos.InterstitialID_FB);
        // Register the ad with the logic object
        interstitialAd.Register(sdk_gameObject);

        // Set delegates to get notified on changes or when the user interacts with the ad.
        interstitialAd.InterstitialAdDidLoad = delegate ()
        {
            Debug.Log("Interstitial ad loaded.");
            isLoaded_inter = true;
        };
        interstitialAd.InterstitialAdDidFailWithError = delegate (string error)
        {
            Debug.Log("Interstitial ad failed to load with error: " + error);
        };
        interstitialAd.InterstitialAdWillLogImpression = delegate ()
        {
            Debug.Log("Interstitial ad logged impression.");
        };
        interstitialAd.InterstitialAdDidClick = delegate ()
        {
            Debug.Log("Interstitial ad clicked.");
        };

        interstitialAd.InterstitialAdDidClose = (delegate ()
        {
            // Run the caller's action once and clear it so a later close cannot repeat it. Then
            // request a new interstitial, because the one just shown is used up.
            if (endFun_Inter != null)
            {
                endFun_Inter();
                endFun_Inter = null;
            }
            interstitialAd.LoadAd();
            Debug.Log("Interstitial ad close.");
        });

        // Initiate the request to load the ad.
        interstitialAd.LoadAd();
    }

    private void initRewardedVideo()
    {
        rewardedVideoAd = new RewardedVideoAd(SDKInfo.Inst._AdsInfos.VideoID_FB);

        // Register the RewardedVideoAd with the logic object
        rewardedVideoAd.Register(sdk_gameObject);

        // Set delegates to get notified on changes or when the user interacts with the ad.
        rewardedVideoAd.RewardedVideoAdDidLoad = delegate ()
        {
            Debug.Log("RewardedVideo ad loaded.");
            isLoaded_video = true;
        };
        rewardedVideoAd.RewardedVideoAdDidFailWithError = delegate (string error)
        {
            Debug.Log("RewardedVideo ad failed to load with error: " + error);
        };
        rewardedVideoAd.RewardedVideoAdWillLogImpression = delegate ()
        {
            Debug.Log("RewardedVideo ad logged impression.");
        };
        rewardedVideoAd.RewardedVideoAdDidClick = delegate ()
        {
            Debug.Log("RewardedVideo ad clicked.");
        };

        // Closing reloads but grants nothing. Only RewardedVideoAdComplete runs endFun, so a video
        // closed before completion never runs it.
        rewardedVideoAd.RewardedVideoAdDidClose = delegate ()
        {
            rewardedVideoAd.LoadAd();
            Debug.Log("RewardedVideo ad close.");
        };

        rewardedVideoAd.RewardedVideoAdComplete = delegate ()
        {
            // Run the reward once, clear it, and start loading the next video.
            if (endFun != null)
            {
                endFun();
                endFun = null;
            }
            rewardedVideoAd.LoadAd();
            Debug.Log("RewardedVideo ad complete.");
        };

        // Initiate the request to load the ad.
        rewardedVideoAd.LoadAd();
    }

    public bool ShowAds_Banner()
    {
        if (isLoaded_banner)
        {
            adView.Show(AdPosition.BOTTOM);
            return true;
        }
        else
        {
            // When no banner has loaded, the view is disposed and rebuilt, which sends a fresh
            // load request. The caller gets false and can try another network.
            HideAds_Banner();
            return false;
        }
    }

    public void HideAds_Banner()
    {
        // Hiding disposes the view and then immediately builds a new one that starts loading. A
        // banner must load again after every hide before ShowAds_Banner can succeed.
        if (adView)
        {
            adView.Dispose();
            isLoaded_banner = false;
        }
        initBanner();
    }

    public bool HasInterstitial()
    {
        return false;
    }

    public bool ShowAds_Interstitial(Action endfun_inter = null)
    {
        // The action is stored before the load check. Even when nothing shows, it replaces any
        // earlier pending action, and the null default clears it.
        endFun_Inter = endfun_inter;

        if (isLoaded_inter)
        {
            interstitialAd.Show();
            isLoaded_inter = false;
            return true;
        }
        else
        {
            Debug.Log("fb Interstitial Ad not loaded yet. ");
            // A failed show sends another load request so that a later call can succeed.
            interstitialAd.LoadAd();
            return false;
        }
    }

    public bool HasVideo()
    {
        // A miss also sends a new load request, so polling this method retries loading.
        if (isLoaded_video)
            return true;
        else
        {
            Debug.Log("fb video Ad not loaded yet. ");
            rewardedVideoAd.LoadAd();
            return false;
        }
    }

    public bool ShowAds_Video(Action endFun = null)
    {
        if (isLoaded_video)
        {
            // The action is kept only when the video actually shows, and it is dropped otherwise.
            // The parameter hides the field, so this.endFun is needed.
            this.endFun = endFun;
            rewardedVideoAd.Show();
            isLoaded_video = false;
            return true;
        }
        else
        {
            Debug.Log("fb video Ad not loaded yet. ");
            return false;
        }
    }

}
