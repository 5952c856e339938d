// Stand-in for Google Mobile Ads (GoogleMobileAds.Api, GoogleMobileAds.Common; the SDK is absent
// here), in its classic pre-v6 shape: ads load on the next frame (OnAdLoaded); an interstitial shown
// closes at once; a rewarded video shown rewards (OnAdRewarded) and closes at once.
using System;
using AdStandIn;
using UnityEngine;

namespace GoogleMobileAds.Api
{
    public static class MobileAds
    {
        /// <summary>
        /// Only logs in this stub; the SDK initializes itself with the app id.
        /// </summary>
        public static void Initialize(string appId) { Debug.Log("GoogleMobileAds (stand-in): initialized, app id " + appId); }
    }

    public class AdRequest
    {
        AdRequest() { }
        public class Builder
        {
            public AdRequest Build() { return new AdRequest(); }
        }
    }

    public class AdSize
    {
        public static readonly AdSize Banner = new AdSize();
    }

    public enum AdPosition { Top, Bottom }

    public class AdFailedToLoadEventArgs : EventArgs
    {
        public string Message { get; set; }
    }

    /// <summary>
    /// Carries no Type or Amount here, unlike the SDK's Reward, which reports the reward's type and
    /// amount.
    /// </summary>
    public class Reward : EventArgs { }

    // The load/show bookkeeping the three ad kinds share.
    internal sealed class AdSlot
    {
        internal bool loaded;
        internal bool destroyed;
        internal void Load(Action onLoaded)
        {
            AdLoop.NextFrame(() =>
            {
                if (destroyed) return;
                loaded = true;
                onLoaded();
            });
        }
        internal static void Raise<T>(EventHandler<T> handler, object sender, T args)
        {
            if (handler != null) AdLoop.Raise(() => handler(sender, args));
        }
    }

    public class BannerView
    {
        readonly AdSlot m_Slot = new AdSlot();
        public BannerView(string adUnitId, AdSize adSize, AdPosition position) { }

        public event EventHandler<EventArgs> OnAdLoaded;
        /// <summary>
        /// OnAdFailedToLoad is never raised by any ad class in this stub; the SDK raises it when a
        /// request fails.
        /// </summary>
        public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;

        public void LoadAd(AdRequest request) { m_Slot.Load(() => AdSlot.Raise(OnAdLoaded, this, EventArgs.Empty)); }
        /// <summary>
        /// Show and Hide do nothing in this stub; in the SDK they show and hide the banner.
        /// </summary>
        public void Show() { }
        public void Hide() { }
        public void Destroy() { m_Slot.destroyed = true; m_Slot.loaded = false; }
    }

    public class InterstitialAd
    {
        readonly AdSlot m_Slot = new AdSlot();
        public InterstitialAd(string adUnitId) { }

        public event EventHandler<EventArgs> OnAdLoaded;
        public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
        public event EventHandler<EventArgs> OnAdClosed;

        public void LoadAd(AdRequest request) { m_Slot.Load(() => AdSlot.Raise(OnAdLoaded, this, EventArgs.Empty)); }
        public bool IsLoaded() { return m_Slot.loaded; }

        public void Show()
        {
            if (!m_Slot.loaded || m_Slot.destroyed) return;
            m_Slot.loaded = false;
            AdSlot.Raise(OnAdClosed, this, EventArgs.Empty);
        }

        public void Destroy() { m_Slot.destroyed = true; m_Slot.loaded = false; }
    }

    public class RewardBasedVideoAd
    {
        static RewardBasedVideoAd s_Instance;
        readonly AdSlot m_Slot = new AdSlot();
        RewardBasedVideoAd() { }

        public static RewardBasedVideoAd Instance { get { return s_Instance ?? (s_Instance = new RewardBasedVideoAd()); } }
        internal static void Reset() { s_Instance = null; }

        public event EventHandler<EventArgs> OnAdLoaded;
        public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
        public event EventHandler<Reward> OnAdRewarded;
        public event EventHandler<EventArgs> OnAdClosed;

        public void LoadAd(AdRequest request, string adUnitId) { m_Slot.Load(() => AdSlot.Raise(OnAdLoaded, this, EventArgs.Empty)); }
        public bool IsLoaded() { return m_Slot.loaded; }

        public void Show()
        {
            if (!m_Slot.loaded) return;
            m_Slot.loaded = false;
            AdSlot.Raise(OnAdRewarded, this, new Reward());
            AdSlot.Raise(OnAdClosed, this, EventArgs.Empty);
        }
    }
}

namespace GoogleMobileAds.Common
{
    // In the SDK it runs ad callbacks on the main thread; here they already run on the player loop.
    public class MobileAdsEventExecutor : MonoBehaviour { }
}
