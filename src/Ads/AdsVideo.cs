/*
 * Wraps the app-wide rewarded video ad: InstanceGet hands out one wrapper per name, and Show
 * either starts a load or, once the video is loaded, shows it, reporting the outcome by name.
 */
using GoogleMobileAds.Api;
using System;
using System.Collections.Generic;

namespace Ads {
    public class AdsVideo {
        private static readonly Dictionary<string, AdsVideo> _instances = new Dictionary<string, AdsVideo>();
        private readonly string _name;
        private readonly string _adUnitId;
        /// <summary>
        /// Every wrapper shares the same video object, so each new name adds another set of
        /// reporting handlers to it.
        /// </summary>
        private readonly RewardBasedVideoAd _video = RewardBasedVideoAd.Instance;

        private AdsVideo(string name, string adUnitId) {
            _name = name;
            _adUnitId = adUnitId;
            _video.OnAdLoaded += AdsSetting.Report(name + " loaded");
            _video.OnAdOpening += AdsSetting.Report(name + " opening");
            _video.OnAdClosed += AdsSetting.Report(name + " closed");
        }

        /// <summary>
        /// One wrapper per name: the rewarded video is single per app.
        /// </summary>
        public static AdsVideo InstanceGet(string name, string adUnitId) {
            AdsVideo video;
            if (!_instances.TryGetValue(name, out video)) {
                video = _instances[name] = new AdsVideo(name, adUnitId);
            }
            return video;
        }

        public void Show(bool show, Action<string, string> callback) {
            string result = "Loading";
            // A call that starts a load never shows in that same call; a later Show(true) does and
            // reports "Shown".
            if (!_video.IsLoaded()) {
                _video.LoadAd(AdsSetting.CreateAdRequest(), _adUnitId);
            } else if (show) {
                _video.Show();
                result = "Shown";
            }
            if (callback != null) callback(_name, result);
        }
    }
}
