using System;
using System.Collections.Generic;
using UnityEngine.Advertisements;

namespace Ads {
    /// <summary>
    /// Unity Ads' video; Unity Ads is set up by the app's settings, so it takes no ad unit id.
    /// </summary>
    public class AdsVideoUnity {
        private static readonly Dictionary<string, AdsVideoUnity> _instances = new Dictionary<string, AdsVideoUnity>();
        private readonly string _name;

        private AdsVideoUnity(string name) {
            _name = name;
        }

        public static AdsVideoUnity InstanceGet(string name) {
            AdsVideoUnity video;
            if (!_instances.TryGetValue(name, out video)) {
                video = _instances[name] = new AdsVideoUnity(name);
            }
            return video;
        }

        /// <summary>
        /// Unity Ads loads by itself: Show(false, …) does nothing, and a video not ready yet reports NotReady.
        /// </summary>
        public void Show(bool show, Action<string, string> callback) {
            if (!show) return;
            if (!Advertisement.IsReady()) {
                if (callback != null) callback(_name, "NotReady");
                return;
            }
            Advertisement.Show(new ShowOptions {
                resultCallback = result => {
                    AdsSetting.ADString.Enqueue(_name + " " + result);
                    if (callback != null) callback(_name, result.ToString());
                }
            });
        }
    }
}
