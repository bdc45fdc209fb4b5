// Stand-in for the AdMob SDK (GoogleMobileAds.Api): an ad loads at once and raises its loaded event;
// showing a loaded ad logs it, raises opening then closed, and uses up an interstitial or video;
// destroying an interstitial logs it.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace GoogleMobileAds.Api
{
    public enum Gender { Unknown, Male, Female }

    public enum AdPosition { Top, Bottom }

    public class AdSize
    {
        public static readonly AdSize Banner = new AdSize(320, 50);
        public readonly int width, height;

        public AdSize(int width, int height) { this.width = width; this.height = height; }
    }

    public static class MobileAds
    {
        /// <summary>
        /// Initialize only logs the id in this stub.
        /// </summary>
        public static void Initialize(string appId) => Debug.Log("MobileAds initialized: " + appId);
    }

    public class AdRequest
    {
        public readonly List<string> Keywords = new List<string>();
        public readonly Dictionary<string, string> Extras = new Dictionary<string, string>();
        public Gender Gender;
        public DateTime? Birthday;
        public bool? TagForChildDirectedTreatment;

        public class Builder
        {
            readonly AdRequest request = new AdRequest();

            public Builder AddKeyword(string keyword) { request.Keywords.Add(keyword); return this; }
            public Builder SetGender(Gender gender) { request.Gender = gender; return this; }
            public Builder SetBirthday(DateTime birthday) { request.Birthday = birthday; return this; }
            public Builder TagForChildDirectedTreatment(bool tag) { request.TagForChildDirectedTreatment = tag; return this; }
            public Builder AddExtra(string key, string value) { request.Extras[key] = value; return this; }
            public AdRequest Build() => request;
        }
    }

    /// <summary>Stand-in only: what the three ad kinds share.</summary>
    public abstract class Ad
    {
        public event EventHandler<EventArgs> OnAdLoaded, OnAdOpening, OnAdClosed;
        protected string adUnitId;
        bool loaded;

        public bool IsLoaded() => loaded;

        protected void Load(AdRequest request, string unitId)
        {
            adUnitId = unitId;
            loaded = true;
            // Loading ends at once and OnAdLoaded fires inside LoadAd, unlike the AdMob SDK, which
            // loads over the network and raises it later.
            OnAdLoaded?.Invoke(this, EventArgs.Empty);
        }

        public void Show()
        {
            if (!loaded) return;
            Debug.Log(GetType().Name + " " + adUnitId + " shown");
            OnAdOpening?.Invoke(this, EventArgs.Empty);
            OnAdClosed?.Invoke(this, EventArgs.Empty);
            loaded = this is BannerView;
        }
    }

    public class BannerView : Ad
    {
        public BannerView(string adUnitId, AdSize adSize, AdPosition position) => this.adUnitId = adUnitId;
        public void LoadAd(AdRequest request) => Load(request, adUnitId);
        public void Hide() => Debug.Log("BannerView " + adUnitId + " hidden");
    }

    public class InterstitialAd : Ad
    {
        public InterstitialAd(string adUnitId) => this.adUnitId = adUnitId;
        public void LoadAd(AdRequest request) => Load(request, adUnitId);
        /// <summary>
        /// Destroy only logs, unlike the SDK, which releases the ad.
        /// </summary>
        public void Destroy() => Debug.Log("InterstitialAd " + adUnitId + " destroyed");
    }

    public class RewardBasedVideoAd : Ad
    {
        public static RewardBasedVideoAd Instance { get; } = new RewardBasedVideoAd();
        public void LoadAd(AdRequest request, string adUnitId) => Load(request, adUnitId);
    }
}
