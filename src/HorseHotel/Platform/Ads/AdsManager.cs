/*
 * A Unity singleton component that holds per-store ad unit IDs for banners and interstitials, set
 * in the Inspector, and runs a coroutine-based interstitial flow. ShowInterstitial and
 * WaitForNextInterstitial return IEnumerator, so they only progress when run with StartCoroutine
 * on an active object. WaitForNextInterstitial clears interstitialTimerReady for interstitialDelay
 * seconds and then sets it again.
 */
namespace HorseHotel.Platform.Ads
{
    using System.Collections;
    using UnityEngine;
    using elbeRo.Singleton;
    using System;

    /// <summary>
    /// Handles ad placement, display, and tracking.
    /// </summary>
    [AddComponentMenu("HorseHotel/Platform/Ads/AdsManager")]
    public class AdsManager : MonoBehaviourSingleton<AdsManager>
    {
        /// <summary>
        /// There is one ad unit ID per store, and the Header groups them in the Inspector.
        /// </summary>
        [SerializeField,
        Header("Banners")]
        private string iOSBannerAdUnitId;

        [SerializeField]
        private string googleBannerAdUnitId;

        [SerializeField]
        private string amazonBannerAdUnitId;


        [SerializeField,
        Header("Interstitials")]
        private string iOSInterstitialAdUnitId;

        [SerializeField]
        private string googleInterstitialAdUnitId;

        [SerializeField]
        private string amazonInterstitialAdUnitId;


        // Interstitials

        private bool hasInterstitial;
        private bool requestingInterstitial;   // In-flight
        private bool displayingInterstitial;   // Currently being displayed

        /// <summary>
        /// A value set in the Inspector overrides the 120-second default.
        /// </summary>
        [SerializeField,
        Tooltip("The minimum time between two interstitials in seconds")]
        private float interstitialDelay = 120f;

        public float InterstitialDelay
        {
            get { return interstitialDelay; }
        }

        // time constraint before subsequent interstitials
        private bool interstitialTimerReady = true;

        public void PreloadInterstitial(bool test = false)
        {
        }

        /// <summary>
        /// Waits one frame, then invokes the completion callback.
        /// </summary>
        /// <param name="onComplete">Called once the frame has passed; may be null.</param>
        public IEnumerator ShowInterstitial(Action onComplete, bool useDelayTimer = false,
            float waitForSeconds = 0f)
        {
            // Yielding null resumes on the next frame, so onComplete never runs in the same frame
            // as the call.
            yield return null;

            if (onComplete != null) onComplete();
        }

        private IEnumerator WaitForNextInterstitial()
        {
            interstitialTimerReady = false;

            // WaitForSeconds uses scaled time, so a timeScale of 0 stalls this timer.
            yield return new WaitForSeconds(interstitialDelay);

            interstitialTimerReady = true;
        }
    }
}
