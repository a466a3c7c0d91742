// A plain stand-in for the Chartboost ads SDK: no ad network is reached. It logs through Debug.Log
// what it caches and shows, and closeInterstitial stands for the moment the player closes one.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace ChartboostSDK
{
    public class CBLocation
    {
        public static readonly CBLocation Default = new CBLocation("Default");

        private readonly string name;

        public CBLocation(string name)
        {
            this.name = name;
        }

        public override string ToString()
        {
            return name;
        }
    }

    public class Chartboost
    {
        public static event Action<CBLocation> didCloseInterstitial;

        private static bool created;
        private static readonly HashSet<CBLocation> interstitials = new HashSet<CBLocation>();
        private static CBLocation shownInterstitial;

        /// <summary>
        /// Caching works only after this is called with a non-empty id and signature.
        /// </summary>
        public static void CreateWithAppId(string appId, string appSignature)
        {
            created = !string.IsNullOrEmpty(appId) && !string.IsNullOrEmpty(appSignature);
        }

        /// <summary>
        /// The stand-in caches only when asked to.
        /// </summary>
        public static void setAutoCacheAds(bool autoCacheAds)
        {
        }

        public static void cacheInterstitial(CBLocation location)
        {
            if (created && interstitials.Add(location))
            {
                Debug.Log("Chartboost: interstitial cached at " + location);
            }
        }

        /// <summary>
        /// Nothing shows a Chartboost rewarded video, so the stand-in keeps none.
        /// </summary>
        public static void cacheRewardedVideo(CBLocation location)
        {
        }

        public static bool hasInterstitial(CBLocation location)
        {
            return interstitials.Contains(location);
        }

        /// <summary>
        /// The cached interstitial is used up.
        /// </summary>
        public static void showInterstitial(CBLocation location)
        {
            if (interstitials.Remove(location))
            {
                shownInterstitial = location;
                Debug.Log("Chartboost: interstitial shown at " + location);
            }
        }

        public static void closeInterstitial()
        {
            if (shownInterstitial == null)
            {
                return;
            }
            var location = shownInterstitial;
            shownInterstitial = null;
            Debug.Log("Chartboost: interstitial closed at " + location);
            didCloseInterstitial?.Invoke(location);
        }
    }
}
