/*
 * Lists five kinds of ad, one value per kind.
 */
namespace Ads {
    public enum AdsType {
        Banner,
        Native,
        Interstitial,
        Video,
        VideoUnity
    }
}
