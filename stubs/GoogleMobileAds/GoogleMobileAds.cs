// Stand-in for the mobile ads service (GoogleMobileAds.Api): a request loads at once, Show plays the ad through by raising its events.
using System;
#pragma warning disable 67 // events the stand-in never raises (no failed loads, nobody leaves the app)

namespace GoogleMobileAds.Api
{
    static class AdEvents
    {
        /// <summary>Raises the event on each handler, skipping handlers of scene objects already destroyed.</summary>
        public static void Raise<T>(object sender, EventHandler<T> handlers, T args)
        {
            if (handlers == null) return;
            foreach (EventHandler<T> handler in handlers.GetInvocationList())
            {
                if (handler.Target is UnityEngine.Object && (UnityEngine.Object)handler.Target == null) continue;
                handler(sender, args);
            }
        }
    }

    public class AdRequest
    {
        public class Builder
        {
            public AdRequest Build() { return new AdRequest(); }
        }
    }

    public class Reward : EventArgs
    {
        public string Type { get; set; }
        public double Amount { get; set; }
    }

    public class AdFailedToLoadEventArgs : EventArgs { }

    /// <summary>Full-screen ad: LoadAd raises OnAdLoaded; Show raises OnAdOpening then OnAdClosed.</summary>
    public class InterstitialAd
    {
        public event EventHandler<EventArgs> OnAdLoaded;
        public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
        public event EventHandler<EventArgs> OnAdOpening;
        public event EventHandler<EventArgs> OnAdClosed;
        public event EventHandler<EventArgs> OnAdLeavingApplication;

        public string AdUnitId { get; private set; }
        bool loaded, destroyed;

        public InterstitialAd(string adUnitId) { AdUnitId = adUnitId; }

        public void LoadAd(AdRequest request)
        {
            if (destroyed) return;
            loaded = true;
            AdEvents.Raise(this, OnAdLoaded, EventArgs.Empty);
        }

        public bool IsLoaded() { return loaded && !destroyed; }

        public void Show()
        {
            if (!IsLoaded()) return;
            loaded = false;
            AdEvents.Raise(this, OnAdOpening, EventArgs.Empty);
            AdEvents.Raise(this, OnAdClosed, EventArgs.Empty);
        }

        public void Destroy() { destroyed = true; loaded = false; }
    }

    /// <summary>
    /// The rewarded video (one shared instance): LoadAd raises OnAdLoaded; Show raises OnAdOpening,
    /// OnAdStarted, OnAdRewarded (when rewardOnShow) and OnAdClosed, and the video is used up.
    /// </summary>
    public class RewardBasedVideoAd
    {
        /// <summary>Test switch: false makes the next videos close without a reward.</summary>
        public static bool rewardOnShow = true;

        static readonly RewardBasedVideoAd instance = new RewardBasedVideoAd();
        public static RewardBasedVideoAd Instance { get { return instance; } }

        public event EventHandler<EventArgs> OnAdLoaded;
        public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
        public event EventHandler<EventArgs> OnAdOpening;
        public event EventHandler<EventArgs> OnAdStarted;
        public event EventHandler<Reward> OnAdRewarded;
        public event EventHandler<EventArgs> OnAdClosed;
        public event EventHandler<EventArgs> OnAdLeavingApplication;

        bool loaded;

        RewardBasedVideoAd() { }

        public void LoadAd(AdRequest request, string adUnitId)
        {
            loaded = true;
            AdEvents.Raise(this, OnAdLoaded, EventArgs.Empty);
        }

        public bool IsLoaded() { return loaded; }

        public void Show()
        {
            if (!loaded) return;
            loaded = false;
            AdEvents.Raise(this, OnAdOpening, EventArgs.Empty);
            AdEvents.Raise(this, OnAdStarted, EventArgs.Empty);
            if (rewardOnShow) AdEvents.Raise(this, OnAdRewarded, new Reward { Type = "coins", Amount = 1 });
            AdEvents.Raise(this, OnAdClosed, EventArgs.Empty);
        }
    }
}
