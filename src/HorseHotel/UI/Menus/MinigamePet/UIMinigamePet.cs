/*
 * Runs the petting minigame's menu. It keeps a trail particle effect and a heart particle effect
 * under the pointer or touch. Other code switches their emission through the two properties.
 * Update polls input every frame: on the first frame a touch appears it calls ResetTrail, and on
 * later frames it calls UpdateTrail. Both convert the screen point to a world point through the
 * cached rect transform. Emission is reapplied from the flags each frame, so a property change
 * shows on the next Update. The back button and escape both fire a "Return" trigger on the current
 * minigame's state machine.
 */
using HorseHotel.GameLogic.Minigames;
using elbeRo.AssetVerifier.Attributes;
using elbeRo.Extensions;
using elbeRo.Input;
using elbeRo.StateMachine;
using elbeRo.UI.UGUI;
using UnityEngine;

namespace HorseHotel.UI.Menus.MinigamePet
{
    [AddComponentMenu("HorseHotel/UI/Menus/MinigamePet/UI: Minigame Pet")]
    public class UIMinigamePet : AbstractMenuSingleton<UIMinigamePet>
    {
        #region Fields

        [SerializeField, VerifyNotNull]
        private GameObject backButton;

        [SerializeField]
        private ParticleSystem trailEffect;

        [SerializeField]
        private ParticleSystem heartEffect;

        private bool hasInput;

        /// <summary>
        /// Holds the input state from the previous frame. Update compares it with hasInput to tell
        /// a new touch from one that is still going.
        /// </summary>
        private bool hadInput;

        /// <summary>
        /// Read every Update to switch trail emission on or off. Set from outside through
        /// PetTrailActivated.
        /// </summary>
        private bool petTrailActivated;

        /// <summary>
        /// Read every Update to switch heart emission on or off. Set from outside through
        /// PetEffectActivated.
        /// </summary>
        private bool petEffectActivated;
        #endregion

        #region Properties

        public bool PetEffectActivated
        {
            get
            {
                return petEffectActivated;
            }
            set
            {
                petEffectActivated = value;
            }
        }

        public bool PetTrailActivated
        {
            get
            {
                return petTrailActivated;
            }
            set
            {
                petTrailActivated = value;
            }
        }

        #endregion

        protected override void Awake()
        {
            base.Awake();

            UGUIEventListener.Get(backButton).onPointerClick += HandleBackButtonClickEvent;
        }

        protected override void OnEnable()
        {
            base.OnEnable();

            if (trailEffect)
            {
                // When the menu is shown, each effect is placed at the raw input screen position,
                // without the world conversion that Update applies.
                trailEffect.gameObject.SetActive(true);
                Vector3 newPosition = InputHelper.GetInputScreenPosition();
                trailEffect.transform.position = newPosition;
            }
            
            if (heartEffect)
            {
                heartEffect.gameObject.SetActive(true);
                Vector3 newPosition = InputHelper.GetInputScreenPosition();
                heartEffect.transform.position = newPosition;
            }
        }

        protected override void Update()
        {
            base.Update();

            hasInput = InputHelper.IsInputAvailable();

            // This is the rising edge: there is input now but there was none last frame, as with a
            // new touch. The effects then jump to the new point through ResetTrail instead of
            // following it through UpdateTrail.
            if (hasInput && !hadInput)
            {
                Vector3 newPosition = InputHelper.GetInputScreenPosition();
                ResetTrail(newPosition);
            }
            else if (hasInput)
            {
                Vector3 newPosition = InputHelper.GetInputScreenPosition();
                UpdateTrail(newPosition);
            }

            // Stored after the branch, so the next frame compares against this frame's state.
            hadInput = hasInput;

            // Applied every frame, so emission follows the property values with at most one frame
            // of delay.
            trailEffect.EnableEmission(PetTrailActivated);
            heartEffect.EnableEmission(PetEffectActivated);
        }

        public void UpdateTrail(Vector3 screenPosition)
        {
            if (trailEffect)
                trailEffect.transform.position = cachedRectTransform.ScreenPointToWorldPoint(screenPosition);
            if (heartEffect)
                heartEffect.transform.position = cachedRectTransform.ScreenPointToWorldPoint(screenPosition);
        }

        public void ResetTrail(Vector3 screenPosition)
        {
            if (trailEffect)
                trailEffect.transform.position = cachedRectTransform.ScreenPointToWorldPoint(screenPosition);
            if (heartEffect)
                heartEffect.transform.position = cachedRectTransform.ScreenPointToWorldPoint(screenPosition);
        }

        protected override void HandleEscapeEvent()
        {
            base.HandleEscapeEvent();
            // Escape goes through the back button's click listener with a null GameObject. This
            // runs HandleBackButtonClickEvent exactly as a tap would, and that handler ignores its
            // argument.
            UGUIEventListener.Get(backButton).OnPointerClick(null);
        }

        private void HandleBackButtonClickEvent(GameObject go)
        {
            // The trigger is set only when the current controller is a StateMachineController.
            // Otherwise the cast gives null and the click does nothing.
            var controller = MinigameRuntimeManager.Current.Controller as StateMachineController;
            if (controller)
            {
                controller.SetTrigger("Return");
            }
        }
    }
}
