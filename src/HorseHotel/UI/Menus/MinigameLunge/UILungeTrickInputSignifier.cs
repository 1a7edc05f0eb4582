/*
 * Runs one timed tap target of the lunge minigame, which follows a horse bone on screen.
 * StartInputCircle stores the bone, input window and callbacks and starts a coroutine that waits
 * for the window to open and then scales the circle by an animation curve whose value is the
 * current precision. A pointer-down on the button plays the success effect, and if the window runs
 * out first the fail effect plays. Either way the success callback receives the precision (0 on a
 * timeout) and then the destroy callback runs. OnReturnedToPool stops the coroutine and removes
 * the handler and callbacks.
 */
using HorseHotel.GameLogic.Minigames.Lunge;
using elbeRo.Audio;
using elbeRo.General;
using elbeRo.Input;
using elbeRo.Pooling;
using elbeRo.UI.UGUI;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using HorseHotel.GameLogic.Horses;
using HorseHotel.GameLogic.Minigames;
using elbeRo.UI.UGUI.MajorAssets;
using elbeRo.Extensions;
using Coroutine = elbeRo.General.Coroutine;

namespace HorseHotel.UI.Menus.MinigameLunge
{
    [AddComponentMenu("HorseHotel/UI/Menus/MinigameLunge/UI: Lunge Trick Input Signifier")]
    public class UILungeTrickInputSignifier : CachedMonoBehaviour
    {
        [SerializeField]
        private GameObject button;

        [SerializeField]
        private GameObject image;

        [SerializeField]
        private ParticleSystem successEffect;

        [SerializeField]
        private ParticleSystem failEffect;

        [SerializeField]
        private AudioObject successSFX;

        [SerializeField]
        private AudioObject failSFX;

        /// <summary>
        /// Becomes true once StartInputCircle has run; LateUpdate then moves the signifier onto the
        /// bone every frame, after the horse's animation has placed it.
        /// </summary>
        private bool followBonePosition = false;
        private Transform bone;
        private BodyPartTypeAndRange input;
        private System.Action<UILungeTrickInputSignifier, float> successCallback;
        private System.Action<UILungeTrickInputSignifier> destroyCallback;
        private float precision;
        private Coroutine animationCoroutine;
        private Image raycastComponent;
        /// <summary>
        /// The first effect spawned for this signifier; while it is set, neither a click nor the
        /// timeout spawns another effect or sound.
        /// </summary>
        private ParticleSystem currentEffect;

        protected override void OnEnable()
        {
            base.OnEnable();

            raycastComponent = GetComponent<Image>();
            // The root Image takes raycasts only during the input window, so it stays off until
            // AnimateInputCircle opens the window.
            raycastComponent.raycastTarget = false;

            UGUIEventListener.Get(button).onPointerDown += HandleButtonClickEvent;
        }

        private void LateUpdate()
        {
            if (followBonePosition)
            {
                cachedTransform.position = bone.gameObject.GetWorldCenter().WorldToPointOnRectTransform(bone.gameObject.layer, cachedRectTransform);
            }
        }

        public void StartInputCircle(LungeTrickSettings trick, BodyPartTypeAndRange input, Transform bone, System.Action<UILungeTrickInputSignifier> destroyCallback, System.Action<UILungeTrickInputSignifier, float> successCallback)
        {
            this.bone = bone;
            this.input = input;
            this.successCallback = successCallback;
            this.destroyCallback = destroyCallback;

            var image = this.image.GetComponent<Image>();
            image.enabled = false;

            raycastComponent = GetComponent<Image>();
            raycastComponent.raycastTarget = false;

            followBonePosition = true;
            animationCoroutine = Coroutine.Create(AnimateInputCircle(trick, input, bone, image, destroyCallback));
        }

        IEnumerator AnimateInputCircle(LungeTrickSettings trick, BodyPartTypeAndRange input, Transform bone, Image image, System.Action<UILungeTrickInputSignifier> destroyCallback)
        {
            // Wait until it is time to start
            yield return new WaitForSeconds(input.range.x);

            // Enable components
            {
                image.enabled = true;
                raycastComponent.raycastTarget = true;
            }

            // With a range of (1, 3), duration is 2, and 0.5 s into the window time is 0.25, so
            // precision and the circle's scale are the curve's value at 0.25.
            float duration = input.range.y - input.range.x;
            float elapsed = 0f;
            float time = 0;

            while(elapsed <= duration)
            {
                time = elapsed / duration;
                precision = trick.InputCircleAnimationCurve.Evaluate(time);
                this.image.transform.localScale = Vector3.one * precision;

                yield return new WaitForEndOfFrame();
                // elapsed grows by the frame's deltaTime after each frame ends, so the final pass
                // can overshoot duration, and the loop stops there.
                elapsed += Time.deltaTime;
            }

            // Timeout: precision is forced to 0, and the fail effect plays only if a click has not
            // already spawned the success effect.
            precision = 0;

            // Disable components
            {
                image.enabled = false;
            }

            if (currentEffect == null)
            {
                currentEffect = Instantiate(failEffect, cachedTransform.position, cachedTransform.rotation, cachedTransform.parent);
                AudioManager.Play(failSFX);
            }

            PrecisionCallback();
        }

        private void HandleButtonClickEvent(GameObject go)
        {
            // A click reports whatever precision the curve produced on its last frame.
            if (currentEffect == null)
            {
                currentEffect = Instantiate(successEffect, cachedTransform.position, cachedTransform.rotation, cachedTransform.parent);
                AudioManager.Play(successSFX);
            }
                
            PrecisionCallback();
        }

        private void PrecisionCallback()
        {
            // Runs for both a hit and a timeout; the destroy callback comes last because it can
            // return this object to the pool.
            if (successCallback != null)
            {
                successCallback(this, precision);
            }

            if (destroyCallback != null)
            {
                destroyCallback(this);
            }
        }

        private void OnReturnedToPool()
        {
            // Stops the window coroutine so a returned signifier cannot time out later, and drops
            // the handler and callbacks set up in OnEnable and StartInputCircle.
            if (animationCoroutine != null)
            {
                animationCoroutine.KillCoroutine();
            }

            UGUIEventListener.Get(button).onPointerDown -= HandleButtonClickEvent;
            this.destroyCallback = null;
            this.successCallback = null;
        }
    }
}
