/*
 * A scene component that sets up ad units and routes show and hide requests, by ad type, to
 * per-type wrappers. Awake stores the component in a static field, and the static ShowAds and
 * HideAdsStatic read the wrappers through it, so calling them before Awake throws
 * NullReferenceException. Start begins a coroutine that waits one real-time second, sets request
 * parameters and initializes the SDK. It then creates a wrapper for each non-empty ad ID, always
 * fetches the VideoUnity one, and calls Show(false, null) on every created non-banner wrapper.
 * FixedUpdate writes queued SDK log lines to the console on each physics step.
 */
using GoogleMobileAds.Api;
using System;
using UnityEngine;

public class AdMobShowed : MonoBehaviour
{
    private static AdMobShowed _instance;
    public string appID = string.Empty;

    public string nativeBannerID = string.Empty;
    public string bannerAdsId = string.Empty;
    public string interstitialAdsId = string.Empty;
    public string videoAdsId = string.Empty;
    public string keywords = "game";

    /// <summary>
    /// Passed to SetParams, which sets the request birthday to this many years before now.
    /// </summary>
    public int yearsTarget = 13;

    public bool TestMode = false;
    public bool ForChildren = false;

    static string nativeBID;
    Ads.AdsBanner adsBanner;
    Ads.AdsInterstitial adsInterstitial;
    Ads.AdsVideo adsVideo;
    Ads.AdsVideoUnity adsVideoUnity;

    /// <summary>
    /// Integer overload for UI events; it casts to AdsType and passes an empty callback, so results
    /// are dropped. An integer that matches no case only logs.
    /// </summary>
    public void ShowAds(int type) {
        ShowAds((Ads.AdsType)type, (name, result) => {

        });
    }

    /// <summary>
    /// Only Banner hides anything; Native throws, and every other type does nothing.
    /// </summary>
    public void HideAds(int type) {
        Ads.AdsType t = (Ads.AdsType)type;
        switch (t) {
            case Ads.AdsType.Banner:
                if (_instance.adsBanner != null)
                {
                    _instance.adsBanner.Hide();
                }
                break;
            case Ads.AdsType.Native:
                throw new System.MissingMethodException();
        }
    }

    public void ShowAds(Ads.AdsType type) {
        ShowAds(type, (name, result) => {

        });
    }

    public void HideAds(Ads.AdsType type) {
        switch (type)
        {
            case Ads.AdsType.Banner:
                if (_instance.adsBanner != null)
                {
                    _instance.adsBanner.Hide();
                }
                break;
            case Ads.AdsType.Native:
                throw new System.MissingMethodException();
        }
    }

    public static void HideAdsStatic(Ads.AdsType type)
    {
        _instance.HideAds(type);
    }

    /// <summary>
    /// Each case null-checks its wrapper because ShowADSTime creates wrappers only for non-empty
    /// IDs, one second after Start. Calls made before then, or for a blank ID, just log and return.
    /// </summary>
    public static void ShowAds(Ads.AdsType type, Action<string, string> callback)
    {
        Debug.Log("ShowAds " + type.ToString());
        switch (type)
        {
            case Ads.AdsType.Banner:
                if (_instance.adsBanner != null)
                {
                    _instance.adsBanner.Show(true, callback);
                }
                break;
            case Ads.AdsType.Native:
                throw new System.MissingMethodException();
            case Ads.AdsType.Interstitial:
                if (_instance.adsInterstitial != null)
                {
                    _instance.adsInterstitial.Show(true, callback);
                }
                break;

            case Ads.AdsType.Video:
                if (_instance.adsVideo != null)
                {
                    _instance.adsVideo.Show(true, callback);
                }
                break;
            case Ads.AdsType.VideoUnity:
                if (_instance.adsVideoUnity != null)
                {
                    _instance.adsVideoUnity.Show(true, callback);
                }
                break;
        }
    }

    private void Awake()
    {
        _instance = this;
    }

    private System.Collections.IEnumerator ShowADSTime()
    {
        // Real-time wait, so the delay still ends when Time.timeScale is zero.
        yield return new WaitForSecondsRealtime(1f);

        Debug.Log("-------------Start Init unity ADS-------------");
        // Runs before InitAds so that InitAds keeps these values instead of filling in its
        // defaults.
        Ads.AdsSetting.SetParams(ForChildren, keywords, yearsTarget);
        Ads.AdsSetting.InitAds(appID);

        // An empty ID skips creation and leaves the field null, which the Show and Hide methods
        // expect.
        if (bannerAdsId.Length > 0)
        { 
            adsBanner = Ads.AdsBanner.InstanceCreate("Banner", bannerAdsId, AdSize.Banner, AdPosition.Bottom);
        }

        if (interstitialAdsId.Length > 0)
        {
            adsInterstitial = Ads.AdsInterstitial.InstanceCreate("Interstitial", interstitialAdsId);
        }

        if (videoAdsId.Length > 0)
        {
            adsVideo = Ads.AdsVideo.InstanceGet("Video", videoAdsId);
        }

        adsVideoUnity = Ads.AdsVideoUnity.InstanceGet("VideoUnity");

        // The banner is left out here; only the interstitial and video wrappers get this call.
        if (_instance.adsInterstitial != null) _instance.adsInterstitial.Show(false, null);
        if (_instance.adsVideo != null) _instance.adsVideo.Show(false, null);
        if (_instance.adsVideoUnity != null) _instance.adsVideoUnity.Show(false, null);
        Debug.Log("-------------End Init unity ADS-------------");
    }

    void Start()
    {
        nativeBID = nativeBannerID;
        StartCoroutine(ShowADSTime());
    }

    private void FixedUpdate()
    {
        // Empties the queue that SDK event handlers fill, so each queued line is logged exactly
        // once.
        Ads.AdsSetting.AdsStringForceWriteDebug();
    }
}
