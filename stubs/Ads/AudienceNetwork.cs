// Stand-in for Facebook Audience Network (namespace AudienceNetwork; the SDK is absent here): every
// ad loads on the next frame; an interstitial shows and closes at once; a rewarded video shows,
// completes (the reward) and closes at once. Callbacks stop once the registered object is destroyed.
using System;
using AdStandIn;
using UnityEngine;

namespace AudienceNetwork
{
    public enum AdSize { BANNER_HEIGHT_50 }
    public enum AdPosition { TOP, BOTTOM }

    // What the three ad kinds share: the placement, the registered object, the loaded flag.
    internal sealed class FanAd
    {
        internal readonly string placementId;
        internal GameObject handler;
        internal bool loaded;
        internal bool disposed;
        internal FanAd(string placementId) { this.placementId = placementId; }

        internal void Load(Func<Action> didLoad)
        {
            AdLoop.NextFrame(() =>
            {
                if (disposed || (handler is object && handler == null)) return;
                loaded = true;
                AdLoop.Raise(didLoad());
            });
        }

        internal void Now(Action callback)
        {
            if (disposed || (handler is object && handler == null)) return;
            AdLoop.Raise(callback);
        }
    }

    public sealed class AdView : IDisposable
    {
        readonly FanAd m_Ad;
        /// <summary>
        /// size is ignored in this stub, while the Audience Network SDK uses it for the banner's
        /// height.
        /// </summary>
        public AdView(string placementId, AdSize size) { m_Ad = new FanAd(placementId); }

        public Action AdViewDidLoad { get; set; }
        /// <summary>
        /// No failure or click callback is raised by any ad class in this stub; the SDK raises them
        /// when a load fails or the user taps the ad.
        /// </summary>
        public Action<string> AdViewDidFailWithError { get; set; }
        public Action AdViewWillLogImpression { get; set; }
        public Action AdViewDidClick { get; set; }

        public void Register(GameObject gameObject) { m_Ad.handler = gameObject; }
        public void LoadAd() { m_Ad.Load(() => AdViewDidLoad); }

        /// <summary>
        /// position is ignored here, while the SDK places the banner at the top or bottom of the
        /// screen.
        /// </summary>
        public bool Show(AdPosition position)
        {
            if (!m_Ad.loaded || m_Ad.disposed) return false;
            m_Ad.Now(AdViewWillLogImpression);
            return true;
        }

        public void Dispose() { m_Ad.disposed = true; m_Ad.loaded = false; }

        public static implicit operator bool(AdView adView) { return adView is object; }
    }

    public sealed class InterstitialAd
    {
        readonly FanAd m_Ad;
        public InterstitialAd(string placementId) { m_Ad = new FanAd(placementId); }

        public Action InterstitialAdDidLoad { get; set; }
        public Action<string> InterstitialAdDidFailWithError { get; set; }
        public Action InterstitialAdWillLogImpression { get; set; }
        public Action InterstitialAdDidClick { get; set; }
        public Action InterstitialAdDidClose { get; set; }

        public void Register(GameObject gameObject) { m_Ad.handler = gameObject; }
        public void LoadAd() { m_Ad.Load(() => InterstitialAdDidLoad); }

        public bool Show()
        {
            if (!m_Ad.loaded) return false;
            m_Ad.loaded = false;
            m_Ad.Now(InterstitialAdWillLogImpression);
            m_Ad.Now(InterstitialAdDidClose);
            return true;
        }
    }

    public sealed class RewardedVideoAd
    {
        readonly FanAd m_Ad;
        public RewardedVideoAd(string placementId) { m_Ad = new FanAd(placementId); }

        public Action RewardedVideoAdDidLoad { get; set; }
        public Action<string> RewardedVideoAdDidFailWithError { get; set; }
        public Action RewardedVideoAdWillLogImpression { get; set; }
        public Action RewardedVideoAdDidClick { get; set; }
        public Action RewardedVideoAdDidClose { get; set; }
        public Action RewardedVideoAdComplete { get; set; }

        public void Register(GameObject gameObject) { m_Ad.handler = gameObject; }
        public void LoadAd() { m_Ad.Load(() => RewardedVideoAdDidLoad); }

        public bool Show()
        {
            if (!m_Ad.loaded) return false;
            m_Ad.loaded = false;
            m_Ad.Now(RewardedVideoAdWillLogImpression);
            m_Ad.Now(RewardedVideoAdComplete);
            m_Ad.Now(RewardedVideoAdDidClose);
            return true;
        }
    }
}
