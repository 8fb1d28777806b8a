// Stand-in for the Google Mobile Ads Unity SDK (GoogleMobileAds.Api; ads: plain stand-in): ads load on a later frame, open when shown and close after a second of game time.
using System;
using System.Collections.Generic;
using System.Linq;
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
            public Builder AddTestDevice(string deviceId) => this;
            public Builder AddKeyword(string keyword) => this;
            public Builder TagForChildDirectedTreatment(bool tag) => this;
            public Builder AddExtra(string key, string value) => this;
            public AdRequest Build() => new AdRequest();
        }
    }

    public static class MobileAds
    {
        static readonly List<(int tick, float due, Action run)> timers = new();
        static int ticks;
        static float clock;

        internal static void After(float seconds, Action run)
        {
            Host.Updating -= Tick;
            Host.Updating += Tick;
            timers.Add((ticks, clock + seconds, run));
        }

        static void Tick()
        {
            ticks++;
            clock += Time.unscaledDeltaTime;
            foreach (var t in timers.Where(t => t.tick < ticks - 1 && t.due <= clock).ToList())
            {
                timers.Remove(t);
                t.run();
            }
        }

        public static void SetiOSAppPauseOnBackground(bool pause) { }

        public static void Initialize(Action<InitializationStatus> onInitialized) => After(0, () => onInitialized(new InitializationStatus()));
    }

    public abstract class Ad
    {
        public event EventHandler<EventArgs> OnAdLoaded, OnAdFailedToLoad, OnAdOpening, OnAdClosed;
        bool loaded, destroyed;
        readonly string kind;

        protected Ad(string kind) { this.kind = kind; }

        public void LoadAd(AdRequest request) => MobileAds.After(0, () =>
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
            MobileAds.After(1f, () =>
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
