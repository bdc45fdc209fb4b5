// Stand-in for Unity Ads (UnityEngine.Advertisements): always ready; a shown video finishes.
using System;

namespace UnityEngine.Advertisements
{
    public enum ShowResult { Failed, Skipped, Finished }

    public class ShowOptions
    {
        public Action<ShowResult> resultCallback;
    }

    public static class Advertisement
    {
        public static bool IsReady() => true;

        public static void Show(ShowOptions options)
        {
            Debug.Log("Unity Ads video shown");
            options.resultCallback?.Invoke(ShowResult.Finished);
        }
    }
}
