// A plain stand-in for the Appodeal ads SDK: no ad network is reached. It logs through Debug.Log
// what it shows or hides, and finishRewardedVideo stands for the moment the player has watched a
// rewarded video to the end.
using UnityEngine;
using AppodealAds.Unity.Common;

namespace AppodealAds.Unity.Common
{
    public interface IRewardedVideoAdListener
    {
        void onRewardedVideoShown();
        void onRewardedVideoFinished(int amount, string name);
        void onRewardedVideoClosed(bool finished);
    }
}

namespace AppodealAds.Unity.Api
{
    public class Appodeal
    {
        public const int INTERSTITIAL = 1;
        public const int REWARDED_VIDEO = 2;
        public const int BANNER = 4;
        public const int BANNER_BOTTOM = 8;

        private static int loadedAdTypes;
        private static bool rewardedVideoShowing;
        private static IRewardedVideoAdListener rewardedVideoListener;

        public static void disableLocationPermissionCheck()
        {
        }

        public static void disableNetwork(string network)
        {
            Debug.Log("Appodeal: " + network + " disabled");
        }

        /// <summary>
        /// Loads each ad type that adTypes names, and none with an empty key.
        /// </summary>
        public static void initialize(string appKey, int adTypes)
        {
            loadedAdTypes = string.IsNullOrEmpty(appKey) ? 0 : adTypes;
        }

        public static void setRewardedVideoCallbacks(IRewardedVideoAdListener listener)
        {
            rewardedVideoListener = listener;
        }

        public static bool isLoaded(int adType)
        {
            return (loadedAdTypes & adType) != 0;
        }

        /// <summary>
        /// An interstitial is followed at once by the next one; a rewarded video is loaded again
        /// only after it is finished.
        /// </summary>
        public static void show(int adType)
        {
            if (adType == BANNER_BOTTOM && isLoaded(BANNER))
            {
                Debug.Log("Appodeal: banner shown at the bottom");
            }
            else if (adType == INTERSTITIAL && isLoaded(INTERSTITIAL))
            {
                Debug.Log("Appodeal: interstitial shown");
            }
            else if (adType == REWARDED_VIDEO && isLoaded(REWARDED_VIDEO))
            {
                loadedAdTypes &= ~REWARDED_VIDEO;
                rewardedVideoShowing = true;
                Debug.Log("Appodeal: rewarded video shown");
                rewardedVideoListener?.onRewardedVideoShown();
            }
        }

        public static void hide(int adType)
        {
            if (adType == BANNER)
            {
                Debug.Log("Appodeal: banner hidden");
            }
        }

        /// <summary>
        /// The player has watched the showing video to the end; the network reports its own reward.
        /// </summary>
        public static void finishRewardedVideo(int amount, string name)
        {
            if (!rewardedVideoShowing)
            {
                return;
            }
            rewardedVideoShowing = false;
            Debug.Log("Appodeal: rewarded video finished");
            rewardedVideoListener?.onRewardedVideoFinished(amount, name);
            rewardedVideoListener?.onRewardedVideoClosed(true);
            loadedAdTypes |= REWARDED_VIDEO;
        }
    }
}
