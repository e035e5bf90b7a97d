/*
 * Shows how many adaptions are left and lets the player earn more by watching a rewarded ad. The
 * label refreshes on enable and whenever a passive row's add button raises its static event. The
 * ad path registers AddAdaptions as the finish callback before it shows the ad, and that callback
 * adds a remotely configured amount and refreshes the label.
 */
using TMPro;
using UnityEngine;

namespace SolveTec
{
    /// <summary>
    /// Gui that handles the adaptions-
    /// </summary>
    public class AdaptionGUI : MonoBehaviour
    {
        public TextMeshProUGUI adaptionText;

        private void OnEnable()
        {
            UpdateAdaption();

            // OnDisable removes this handler, so a disabled panel stops refreshing and the static
            // event no longer holds it.
            PassiveRowGUI.OnPassiveAddButtonClicked += UpdateAdaption;
        }

        private void OnDisable()
        {
            PassiveRowGUI.OnPassiveAddButtonClicked -= UpdateAdaption;
        }

        public void UpdateAdaption()
        {
            adaptionText.text = $"Adaption Left: {GameSettings.Instance.AdaptionsLeft}";
        }

        public void GetAdaptionsButtonClicked()
        {  
            // The callback is set before the ad is shown so it is in place when the ad finishes;
            // this assignment replaces any earlier callback, such as the retry one.
            AdsManager.onFinished = AddAdaptions;

            UnityEngine.Analytics.Analytics.CustomEvent("ADAPTION_AD_STARTED");

            AdsManager.ShowRewardedAd();
        }

        private void AddAdaptions()
        {
            // When the remote setting is not available the fallback is 3 per ad, so 5 left becomes
            // 8.
            GameSettings.Instance.AdaptionsLeft += RemoteSettings.GetInt("ADAPTIONS_PER_AD", 3);

            UnityEngine.Analytics.Analytics.CustomEvent("ADAPTION_AD_COMPLETED");

            UpdateAdaption();
        }
    }
}
