/*
 * Wraps one Google Mobile Ads interstitial under a name: construction wires its loaded, opening
 * and closed events to AdsSetting.Report, and Show either requests a load or displays the ad, then
 * passes the name and an outcome string to the caller.
 */
using GoogleMobileAds.Api;
using System;

namespace Ads {
    public class AdsInterstitial {
        private readonly string _name;
        private readonly InterstitialAd _interstitial;

        private AdsInterstitial(string name, string adUnitId) {
            _name = name;
            _interstitial = new InterstitialAd(adUnitId);
            _interstitial.OnAdLoaded += AdsSetting.Report(name + " loaded");
            _interstitial.OnAdOpening += AdsSetting.Report(name + " opening");
            _interstitial.OnAdClosed += AdsSetting.Report(name + " closed");
        }

        /// <summary>
        /// Each call builds a separate ad with its own event handlers; nothing is cached by name.
        /// </summary>
        public static AdsInterstitial InstanceCreate(string name, string adUnitId) {
            return new AdsInterstitial(name, adUnitId);
        }

        /// <summary>
        /// Shows the ad when asked and loaded, else loads it; an ad once shown is loaded again on the next call.
        /// </summary>
        public void Show(bool show, Action<string, string> callback) {
            string result = "Loading";
            if (!_interstitial.IsLoaded()) {
                _interstitial.LoadAd(AdsSetting.CreateAdRequest());
            } else if (show) {
                _interstitial.Show();
                result = "Shown";
            }
            if (callback != null) callback(_name, result);
        }
    }
}
