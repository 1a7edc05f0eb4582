/*
 * Counts seconds down inside a coroutine by subtracting frame time, firing an animator trigger and
 * a tick sound each time a new whole second is crossed, and can be paused through
 * CountDownStopped. When the time runs out it plays the finish trigger and sound, shows the
 * localized zero text, waits one second, invokes the completion callback and hides itself.
 */
using elbeRo.AssetVerifier.Attributes;
using elbeRo.General;
using elbeRo.Localization;
using elbeRo.Audio;
using UnityEngine;
using Text = UnityEngine.UI.Text;

namespace HorseHotel.UI.Dialogs {
    /// <summary>
    /// A dialog for a numeric countdown 
    /// </summary>
    [AddComponentMenu("HorseHotel/UI/Dialogs/UI: Countdown Dialog")]
    public sealed class UICountdownDialog : AbstractDialog<UICountdownDialog> {
        [SerializeField] Animator cachedAnimator = null;

        [SerializeField, elbeRo.Attributes.LocalizedString] string zeroSecondsRemainingText = null;
        [SerializeField] Text secondsRemainingText = null;

        [SerializeField] AudioObject counterTickAudio = null;
        [SerializeField] AudioObject counterFinishedAudio = null;

        float countdownTime;
        int lastIntReached;

        elbeRo.General.Coroutine countdownCoroutine; // use a reference to check if the coroutine is done and can be started again
        
        int playCountdownEffectTriggerHash;

        bool countDownStopped;

        #region Properties

        /// <summary>
        /// Setting true pauses the countdown without ending it: the coroutine keeps yielding each
        /// frame but stops subtracting time.
        /// </summary>
        public bool CountDownStopped {
            get { return countDownStopped; }
            set {
                Debug.Log("Countdown stopped: " + value);
                countDownStopped = value;
            }
        }

        #endregion
        #region Unity Methods

        protected override void OnAwake() {
            base.OnAwake();

            playCountdownEffectTriggerHash = Animator.StringToHash("PlayCountdownEffect");
        }

        #endregion
        #region Dialog Methods

        /// <summary>
        /// onComplete must not be null, because the coroutine invokes it without a check.
        /// </summary>
        public void Show(System.Action onComplete, int countdownLength) {
            ShowInternal();
            countdownTime = countdownLength;
            lastIntReached = countdownLength;
            
            // A coroutine is created only when none is running; a repeated Show during a countdown
            // just resets the time, and the running coroutine keeps the first onComplete.
            if(countdownCoroutine == null) {
                countdownCoroutine = elbeRo.General.Coroutine.Create(CountDownCoroutine(onComplete), true, null);
            }
        }

        protected override void UpdateDataInternal() {
        }

        #endregion

        System.Collections.IEnumerator CountDownCoroutine(System.Action onComplete) {
            while (countdownTime > 0.0f) {
                if (!CountDownStopped) {
                    countdownTime -= Time.deltaTime;

                    // Ceil keeps the shown number on the upper second, while Floor drives the
                    // tick: starting from 3, a frame reaching 2.98 shows 3 and ticks at once, then
                    // ticks follow at 1.99 and 0.99.
                    secondsRemainingText.text = Mathf.CeilToInt(countdownTime).ToString();

                    if (lastIntReached != Mathf.FloorToInt(countdownTime)) {
                        lastIntReached = Mathf.FloorToInt(countdownTime);

                        cachedAnimator.SetTrigger(playCountdownEffectTriggerHash);
                        AudioManager.Play(counterTickAudio);
                    }
                }
                
                yield return new WaitForEndOfFrame();
            }

            // The finish trigger and sound play once after the loop ends, separate from the
            // per-second ticks.
            cachedAnimator.SetTrigger(playCountdownEffectTriggerHash);
            AudioManager.Play(counterFinishedAudio);

            secondsRemainingText.text = Localizer.Get(zeroSecondsRemainingText);

            yield return new WaitForSeconds(1.0f); // Make sure the effect is over

            onComplete();
            // Cleared only after onComplete, so a later Show can create a fresh coroutine once
            // this one has finished.
            countdownCoroutine = null;

            Hide();
        }
    }
}
