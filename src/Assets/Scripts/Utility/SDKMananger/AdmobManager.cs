/*
 * Wraps the Google Mobile Ads banner, interstitial and rewarded video. InitAdmob initializes the
 * SDK with the app ID, then creates and loads all three ads. The Has and Show methods report
 * whether an ad is loaded, and most of them start a new load when it is not. The callback for an
 * interstitial runs once on close and the callback for a video runs once on reward, and each is
 * then cleared. A closed interstitial is destroyed and rebuilt, and a closed video reloads.
 */
using System;
using UnityEngine;
using GoogleMobileAds.Api;

public class AdmobManager : MonoBehaviour
{
    private BannerView bannerView;
    private InterstitialAd interstitialAd;
    private RewardBasedVideoAd rewardBasedVideoAd;

    /// <summary>
    /// Set only by the banner's load event and reset when the banner is destroyed; ShowAds_Banner
    /// shows nothing until it is true.
    /// </summary>
    private bool isLoaded_banner = false;

    private Action endFun_Inter;
    private Action endFun;

    public void InitAdmob()
    {
        // Must run before any other method here, since those dereference the ad objects created
        // below.
        MobileAds.Initialize(SDKInfo.Inst._AdsInfos.Admob_AppID);
        initBanner();
        initInterstitial();
        initRewardedVideo();
    }

    private AdRequest createAdRequest()
    {
        return new AdRequest.Builder().Build();
    }

    private void initBanner()
    {
        bannerView = new BannerView(SDKInfo.Inst._AdsInfos.BannerID_Admob, AdSize.Banner, AdPosition.Bottom);

        bannerView.OnAdLoaded += delegate (object sender, EventArgs args)
        {
            Debug.Log("Admob banner loaded.");
            isLoaded_banner = true;
        };
        bannerView.OnAdFailedToLoad += delegate (object sender, AdFailedToLoadEventArgs args)
        {
            Debug.Log("Admob banner failed to load with error: " + args.Message);
        };

        // Admob banner shows itself once loaded: keep it hidden until ShowAds_Banner.
        bannerView.Hide();
        bannerView.LoadAd(createAdRequest());
    }

    private void initInterstitial()
    {
        interstitialAd = new InterstitialAd(SDKInfo.Inst._AdsInfos.InterstitialID_Admob);

        interstitialAd.OnAdLoaded += delegate (object sender, EventArgs args)
        {
            Debug.Log("Admob interstitial ad loaded.");
        };
        interstitialAd.OnAdFailedToLoad += delegate (object sender, AdFailedToLoadEventArgs args)
        {
            Debug.Log("Admob interstitial ad failed to load with error: " + args.Message);
        };
        interstitialAd.OnAdClosed += delegate (object sender, EventArgs args)
        {
            // The callback runs before the ad is rebuilt, and clearing it means a later close
            // without a new Show calls nothing.
            if (endFun_Inter != null)
            {
                endFun_Inter();
                endFun_Inter = null;
            }
            // An interstitial can be shown only once: make a new one.
            interstitialAd.Destroy();
            initInterstitial();
            Debug.Log("Admob interstitial ad close.");
        };

        interstitialAd.LoadAd(createAdRequest());
    }

    private void initRewardedVideo()
    {
        // RewardBasedVideoAd.Instance is one shared object, and handlers are added with +=, so
        // each InitAdmob call attaches another set to it.
        rewardBasedVideoAd = RewardBasedVideoAd.Instance;

        rewardBasedVideoAd.OnAdLoaded += delegate (object sender, EventArgs args)
        {
            Debug.Log("Admob rewarded video ad loaded.");
        };
        rewardBasedVideoAd.OnAdFailedToLoad += delegate (object sender, AdFailedToLoadEventArgs args)
        {
            Debug.Log("Admob rewarded video ad failed to load with error: " + args.Message);
        };
        rewardBasedVideoAd.OnAdRewarded += delegate (object sender, Reward args)
        {
            // Fires only when the reward is earned; closing the video early leaves endFun stored
            // and uncalled.
            if (endFun != null)
            {
                endFun();
                endFun = null;
            }
            Debug.Log("Admob rewarded video ad complete.");
        };
        rewardBasedVideoAd.OnAdClosed += delegate (object sender, EventArgs args)
        {
            // Reloads on every close, whether or not a reward was earned, so a video can be ready
            // for the next show.
            rewardBasedVideoAd.LoadAd(createAdRequest(), SDKInfo.Inst._AdsInfos.VideoID_Admob);
            Debug.Log("Admob rewarded video ad close.");
        };

        rewardBasedVideoAd.LoadAd(createAdRequest(), SDKInfo.Inst._AdsInfos.VideoID_Admob);
    }

    public bool ShowAds_Banner()
    {
        if (isLoaded_banner)
        {
            bannerView.Show();
            return true;
        }
        else
        {
            // With no loaded banner, the current one is destroyed and a fresh hidden one starts
            // loading.
            HideAds_Banner();
            return false;
        }
    }

    public void HideAds_Banner()
    {
        // The null check covers a call made before initBanner; in every case a new hidden banner
        // is built and loading starts, so the next ShowAds_Banner must wait for that load.
        if (bannerView != null)
        {
            bannerView.Destroy();
            isLoaded_banner = false;
        }
        initBanner();
    }

    public bool HasInterstitial()
    {
        if (interstitialAd.IsLoaded())
            return true;
        else
        {
            Debug.Log("admob Interstitial Ad not loaded yet. ");
            // Each call that finds no ad issues another load request.
            interstitialAd.LoadAd(createAdRequest());
            return false;
        }
    }

    public bool ShowAds_Interstitial(Action endfun_inter = null)
    {
        // The callback is stored before the load check, so it is kept even when no ad is shown and
        // may run at a later close; passing null clears it.
        endFun_Inter = endfun_inter;

        if (interstitialAd.IsLoaded())
        {
            interstitialAd.Show();
            return true;
        }
        else
        {
            Debug.Log("admob Interstitial Ad not loaded yet. ");
            interstitialAd.LoadAd(createAdRequest());
            return false;
        }
    }

    public bool HasVideo()
    {
        if (rewardBasedVideoAd.IsLoaded())
            return true;
        else
        {
            Debug.Log("admob video Ad not loaded yet. ");
            rewardBasedVideoAd.LoadAd(createAdRequest(), SDKInfo.Inst._AdsInfos.VideoID_Admob);
            return false;
        }
    }

    public bool ShowAds_Video(Action endFun = null)
    {
        if (rewardBasedVideoAd.IsLoaded())
        {
            // Unlike the interstitial, the video callback is stored only when the ad is actually
            // shown.
            this.endFun = endFun;
            rewardBasedVideoAd.Show();
            return true;
        }
        else
        {
            // Unlike HasVideo, this path does not request a reload.
            Debug.Log("admob video Ad not loaded yet. ");
            return false;
        }
    }

}
