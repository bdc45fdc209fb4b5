/*
 * Holds the shared ad request builder and a queue of log lines for the ad wrappers. SetParams
 * replaces the builder, and CreateAdRequest builds from it, so SetParams or InitAds must run
 * first. Report returns event handlers that enqueue a line, which AdsStringForceWriteDebug later
 * logs and removes.
 */
using GoogleMobileAds.Api;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Ads {
    public static class AdsSetting {
        public static void AdsStringForceWriteDebug()
        {
            while (ADString.Count > 0)
            {
                Debug.Log(ADString.Dequeue());
            }
        }

        internal static AdRequest.Builder adb;
        static internal Queue<string> ADString = new Queue<string>();

        public static void SetParams(bool tagforchild, string keywords, int years)
        {
            // The birthday is derived from years: with 13 it is the current date minus 13 years.
            adb = new AdRequest.Builder()
                  .AddKeyword(keywords)
                  .SetGender(Gender.Unknown)
                  .SetBirthday(DateTime.Now.AddYears(-years))
                  .TagForChildDirectedTreatment(tagforchild)
                  .AddExtra("color_bg", "000000");
        }

        // An SDK event handler that puts the line into ADString.
        internal static EventHandler<EventArgs> Report(string line)
        {
            // The line is captured at creation, so every firing enqueues the same text.
            return (sender, args) => ADString.Enqueue(line);
        }

        public static AdRequest CreateAdRequest()
        {
            return adb.Build();
        }

        public static void InitAds(string adsAppID)
        {
            // Fallback parameters are not child-directed, keyword "game" and 35 years.
            if (adb == null) SetParams(false, "game", 35);
            MobileAds.Initialize(adsAppID);
        }
    }
}
