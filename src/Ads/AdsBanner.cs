/*
 * Wraps an AdMob banner view: Show starts a load on demand, and a flag set by the loaded event
 * decides whether Show displays the banner and what it reports to the callback.
 */
using GoogleMobileAds.Api;
using System;

namespace Ads {
    public class AdsBanner {
        private readonly string _name;
        private readonly BannerView _banner;
        private bool _loaded;

        private AdsBanner(string name, string adUnitId, AdSize size, AdPosition position) {
            _name = name;
            _banner = new BannerView(adUnitId, size, position);
            _banner.OnAdLoaded += AdsSetting.Report(name + " loaded");
            _banner.OnAdLoaded += (sender, args) => _loaded = true;
        }

        public static AdsBanner InstanceCreate(string name, string adUnitId, AdSize size, AdPosition position) {
            return new AdsBanner(name, adUnitId, size, position);
        }

        /// <summary>
        /// Loads the banner if it is not loaded yet; shows it when asked and loaded.
        /// </summary>
        public void Show(bool show, Action<string, string> callback) {
            if (!_loaded) {
                _banner.LoadAd(AdsSetting.CreateAdRequest());
            }
            if (show && _loaded) {
                _banner.Show();
            }
            // Reports "Shown" only when asked to show and already loaded; a first Show(true)
            // reports "Loading" unless the loaded event fired inside LoadAd.
            if (callback != null) callback(_name, show && _loaded ? "Shown" : "Loading");
        }

        public void Hide() {
            _banner.Hide();
        }
    }
}
