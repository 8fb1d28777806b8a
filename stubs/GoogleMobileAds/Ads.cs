// Stand-in for the Google Mobile Ads Unity SDK (GoogleMobileAds.Api; ads: plain stand-in): ads load on a later frame, open when shown and close after a second of unscaled time.
using System;
using UnityEngine;

namespace GoogleMobileAds.Api
{
    public class InitializationStatus { }
    public class BannerView { }

    public class AdRequest
    {
        public const string TestDeviceSimulator = "SIMULATOR";

        public class Builder
        {
            /// <summary>
            /// Builder methods ignore their arguments in this stub; the real builder records test
            /// devices, keywords, the child-directed tag and extras in the request.
            /// </summary>
            public Builder AddTestDevice(string deviceId) => this;
            public Builder AddKeyword(string keyword) => this;
            public Builder TagForChildDirectedTreatment(bool tag) => this;
            public Builder AddExtra(string key, string value) => this;
            public AdRequest Build() => new AdRequest();
        }
    }

    public static class MobileAds
    {
        public static void SetiOSAppPauseOnBackground(bool pause) { }

        public static void Initialize(Action<InitializationStatus> onInitialized) => Host.Later(0, () => onInitialized(new InitializationStatus()));
    }

    public abstract class Ad
    {
        public event EventHandler<EventArgs> OnAdLoaded, OnAdFailedToLoad, OnAdOpening, OnAdClosed;
        bool loaded, destroyed;
        readonly string kind;

        protected Ad(string kind) { this.kind = kind; }

        /// <summary>
        /// Loading always succeeds on a later frame here, so OnAdFailedToLoad is never raised; the
        /// real SDK raises it when no ad can be fetched.
        /// </summary>
        public void LoadAd(AdRequest request) => Host.Later(0, () =>
        {
            if (destroyed) return;
            loaded = true;
            OnAdLoaded?.Invoke(this, EventArgs.Empty);
        });

        public bool IsLoaded() => loaded;

        public void Destroy() => destroyed = true;

        public void Show()
        {
            if (!loaded || destroyed) { NotShown(); return; }
            loaded = false;
            Console.WriteLine("[ads] " + kind + " shown");
            OnAdOpening?.Invoke(this, EventArgs.Empty);
            Host.Later(1, () =>
            {
                if (destroyed) return;
                Watched();
                Console.WriteLine("[ads] " + kind + " closed");
                OnAdClosed?.Invoke(this, EventArgs.Empty);
            });
        }

        protected virtual void NotShown() { }
        protected virtual void Watched() { }
    }

    public class InterstitialAd : Ad
    {
        public event EventHandler<EventArgs> OnAdLeavingApplication;
        public InterstitialAd(string adUnitId) : base("interstitial") { }
    }

    public class RewardedAd : Ad
    {
        public event EventHandler<EventArgs> OnAdFailedToShow, OnUserEarnedReward;
        public RewardedAd(string adUnitId) : base("rewarded") { }
        protected override void NotShown() => OnAdFailedToShow?.Invoke(this, EventArgs.Empty);
        protected override void Watched()
        {
            Console.WriteLine("[ads] rewarded reward earned");
            OnUserEarnedReward?.Invoke(this, EventArgs.Empty);
        }
    }
}
