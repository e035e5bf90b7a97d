/*
 * Plays a Unity Ads rewarded video and turns its result into one of three static callbacks that
 * other code sets beforehand. ShowRewardedAd shows the "rewardedVideo" placement only when it is
 * ready, and HandleShowResult handles the result. When the placement is not ready it only logs, so
 * no callback runs at all. IsReady lets callers check the same placement first.
 */
using System;
using UnityEngine;
using UnityEngine.Advertisements;

namespace SolveTec
{
    public class AdsManager : MonoBehaviour
    {
        /// <summary>
        /// These are plain static delegates, not events, so assigning one replaces any earlier
        /// handler for every caller.
        /// </summary>
        public static Action onFinished;
        public static Action onSkipped;
        public static Action onFailed;

        public static void ShowRewardedAd()
        {
            if (Advertisement.IsReady("rewardedVideo"))
            {
                var options = new ShowOptions { resultCallback = HandleShowResult };
                Advertisement.Show("rewardedVideo", options);
            }
            else
            {
                Debug.Log("Show offline ad");
            }
        }

        public static bool IsReady()
        {
            return Advertisement.IsReady("rewardedVideo");
        }
        
        static void HandleShowResult(ShowResult result)
        {
            switch (result)
            {
                case ShowResult.Finished:
                    Debug.Log("The ad was successfully shown.");
                    // A callback that nobody set is skipped.
                    onFinished?.Invoke();
                    break;
                case ShowResult.Skipped:
                    Debug.Log("The ad was skipped before reaching the end.");
                    onSkipped?.Invoke();
                    break;
                case ShowResult.Failed:
                    Debug.LogError("The ad failed to be shown.");
                    onFailed?.Invoke();
                    break;
            }
        }
    }    
}
