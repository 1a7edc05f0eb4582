/*
 * Plays the night transition: Show ducks the music category with outDuckingCurve and starts the
 * night sound, keeping its instance. Hide stops that sound, plays the day-start sound and ducks
 * music with inDuckingCurve before the base hide. The default action is overridden to do nothing.
 */
using UnityEngine;

using elbeRo.Audio;

namespace HorseHotel.UI.Dialogs {
    [AddComponentMenu("HorseHotel/UI/Dialogs/UI: DayCycle Dialog")]
	public sealed class UIDayCycleDialog : AbstractDialog<UIDayCycleDialog> {

        [Header("Audio"), SerializeField, elbeRo.AssetVerifier.Attributes.VerifyNotNull] AudioObject nightAudio = null;
        [SerializeField, elbeRo.AssetVerifier.Attributes.VerifyNotNull] AudioObject dayStartAudio = null;

        [SerializeField] AnimationCurve outDuckingCurve = null;
        [SerializeField] AnimationCurve inDuckingCurve = null;

        AudioObjectComponent nightAudioInstance;

        public void Show(System.Action onComplete) {
            ShowInternal(null, onComplete);
            AudioManager.Instance.DuckCategory(AudioManager.musicCategoryId, outDuckingCurve);
            nightAudioInstance = AudioManager.Play(nightAudio);
        }

        public override bool Hide(System.Action onComplete = null) { 
            // The instance is nulled once stopped, so a second Hide does not stop it again, though
            // the day-start sound and ducking run on every call.
            if(nightAudioInstance) {
                nightAudioInstance.Stop();
                nightAudioInstance = null;
            }

            AudioManager.Play(dayStartAudio);
            AudioManager.Instance.DuckCategory(AudioManager.musicCategoryId, inDuckingCurve);
            return base.Hide(onComplete);
        }

        protected override void PerformDefaultAction() {
        }

        protected override void UpdateDataInternal() {
        }
	}
}
