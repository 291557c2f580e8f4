// Stand-in for the Google Mobile Ads SDK (GoogleMobileAds.Api); compiled into Game.csproj beside the
// project's own AdFailedToLoadEventArgs. No ad service is reached: like the SDK, every answer comes
// on a later frame, never inside the call. A load succeeds unless the unit id is malformed; Show
// plays the ad through (opening, started, rewarded, closed). Each step prints a line.
using System;
using System.Text.RegularExpressions;
using UnityEngine;

namespace GoogleMobileAds.Api
{
    public static class MobileAds
    {
        public static void Initialize(string appId)
        {
            Debug.Log("[ads] initialized " + appId);
        }
    }

    public class AdRequest
    {
        public class Builder
        {
            public AdRequest Build()
            {
                return new AdRequest();
            }
        }
    }

    public class AdSize
    {
        public static readonly AdSize SmartBanner = new AdSize();
    }

    public enum AdPosition
    {
        Top, Bottom
    }

    public class Reward : EventArgs
    {
        public string Type = "reward";
        public double Amount = 1;
    }

    // What the three kinds of ad share: loading, events and showing.
    public abstract class AdBase
    {
        public event EventHandler<EventArgs> OnAdLoaded, OnAdOpening, OnAdStarted, OnAdClosed, OnAdLeavingApplication;
        public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
        public event EventHandler<Reward> OnAdRewarded;
        protected string unitId;
        bool loaded;

        protected void Load(string id, string kind)
        {
            unitId = id;
            Engine.Later(() =>
            {
                loaded = Regex.IsMatch(id ?? "", @"^ca-app-pub-\d{16}/\d{10}$");
                Debug.Log("[ads] " + kind + (loaded ? " loaded" : " failed to load") + " " + id);
                if (loaded)
                {
                    OnAdLoaded?.Invoke(this, EventArgs.Empty);
                }
                else
                {
                    OnAdFailedToLoad?.Invoke(this, new AdFailedToLoadEventArgs { Message = "Invalid ad unit id" });
                }
            });
        }

        public bool IsLoaded()
        {
            return loaded;
        }

        public void Show()
        {
            if (!loaded)
            {
                return;
            }
            loaded = false;
            Engine.Later(() =>
            {
                Debug.Log("[ads] showing " + unitId);
                OnAdOpening?.Invoke(this, EventArgs.Empty);
                OnAdStarted?.Invoke(this, EventArgs.Empty);
                OnAdRewarded?.Invoke(this, new Reward());
                Debug.Log("[ads] closed " + unitId);
                OnAdClosed?.Invoke(this, EventArgs.Empty);
            });
        }

        public void Destroy()
        {
            loaded = false;
            Debug.Log("[ads] destroyed " + unitId);
        }
    }

    public class RewardBasedVideoAd : AdBase
    {
        // The SDK's singleton; a fresh start of the program makes a new one.
        public static RewardBasedVideoAd Instance = new RewardBasedVideoAd();

        public void LoadAd(AdRequest request, string adUnitId)
        {
            Load(adUnitId, "video");
        }
    }

    public class InterstitialAd : AdBase
    {
        public InterstitialAd(string adUnitId)
        {
            unitId = adUnitId;
        }

        public void LoadAd(AdRequest request)
        {
            Load(unitId, "interstitial");
        }
    }

    public class BannerView : AdBase
    {
        readonly AdPosition position;

        public BannerView(string adUnitId, AdSize size, AdPosition position)
        {
            unitId = adUnitId;
            this.position = position;
        }

        public void LoadAd(AdRequest request)
        {
            Load(unitId, "banner at " + position);
        }
    }
}
