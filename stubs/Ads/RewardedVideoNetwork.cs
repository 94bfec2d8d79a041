// Stands in for the rewarded-video ad network behind AdsDispenser (namespace as the game's
// `using UnityEngine.Advertisements` and ShowResult): an ad is always available, and a shown ad
// reports one frame later that it was watched to the end, unless a test makes it fail.
using System;
using Stubs;

namespace UnityEngine.Advertisements
{
    public enum ShowResult
    {
        Failed,
        Finished
    }

    public static class RewardedVideoNetwork
    {
        /// <summary>
        /// Test-only: a test's own code sets it to see the failure path; cleared by Engine.Reset.
        /// </summary>
        public static bool failAds;

        static RewardedVideoNetwork()
        {
            Engine.onReset += () => failAds = false;
        }

        public static bool IsReady()
        {
            return true;
        }

        public static void Show(Action<ShowResult> onResult)
        {
            ShowResult result = failAds ? ShowResult.Failed : ShowResult.Finished;
            NextFrame.Run(() =>
            {
                Debug.Log("[Ads] rewarded video: " + result);
                onResult(result);
            });
        }
    }
}
