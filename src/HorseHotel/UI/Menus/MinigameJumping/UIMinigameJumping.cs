/*
 * Controls the jumping minigame's on-screen buttons. The back button and the escape key set a
 * "BackButton" trigger on the running minigame's state machine, and each jump-button click plays
 * an optional particle effect. Other code resizes the jump button's background through
 * SetJumpButtonScale and shows or hides the button group through ToggleJumpButton, and it can read
 * maxRectScale and the jump button through properties.
 */
using HorseHotel.GameLogic.Minigames;
using HorseHotel.Input;
using elbeRo.AssetVerifier.Attributes;
using elbeRo.Input;
using elbeRo.Pooling;
using elbeRo.StateMachine;
using elbeRo.UI.UGUI;
using elbeRo.UI.UGUI.MajorAssets;
using UnityEngine;
using UnityEngine.UI;

namespace HorseHotel.UI.Menus.MinigameJumping
{
    [AddComponentMenu("HorseHotel/UI/Menus/MinigameJumping/UI: MinigameJumping")]
    public class UIMinigameJumping : AbstractMenuSingleton<UIMinigameJumping>
    {
        #region Editor Fields
        [VerifyNotNull]
        [SerializeField]
        [Header("Buttons")]
        private GameObject backButton;

        [VerifyNotNull]
        [SerializeField]
        private GameObject jumpButton;

        [SerializeField]
        private ParticleSystem jumpButtonEffect;

        [SerializeField]
        private Image jumpButtonBackground;

        [SerializeField]
        private GameObject tweenRoot;

        /// <summary>
        /// Exposed only through MaxRectScale; nothing in this class applies it.
        /// </summary>
        [SerializeField]
        private float maxRectScale = 2f;
        #endregion

        private float maxShrinkDistance;

        public float MaxRectScale
        {
            get { return maxRectScale; }
        }

        public GameObject JumpButton
        {
            get { return jumpButton; }
        }

        // ------------------------------------------------
        // [UNITY] AWAKE()
        // ------------------------------------------------
        protected override void Awake()
        {
            base.Awake();

            UGUIEventListener.Get(backButton).onPointerClick += HandleBackButtonClickEvent;
            UGUIEventListener.Get(jumpButton).onPointerClick += HandleJumpButtonClickEvent;
        }

        protected override void OnEnable()
        {
            base.OnEnable();

            // Stops any effect still playing from an earlier click when the menu is shown again;
            // the effect is optional, hence the null check.
            if (jumpButtonEffect != null)
            {
                jumpButtonEffect.Stop();
            }
        }

        // ------------------------------------------------
        // [UI] HANDLE EVENT: ESCAPE
        // ------------------------------------------------
        protected override void HandleEscapeEvent()
        {
            base.HandleEscapeEvent();

            // Send click through to button so that Magic UI manager doesn't have to deal with this

            UGUIEventListener.Get(backButton).OnPointerClick();
        }


        // ------------------------------------------------
        // [UI] HANDLE EVENT: BUTTON CLICK
        // ------------------------------------------------
        private void HandleBackButtonClickEvent(GameObject go)
        {
            // Does nothing when no minigame is running; otherwise the controller is expected to be
            // a StateMachineController.
            if (MinigameRuntimeManager.Current)
            {
                var stateMachine = MinigameRuntimeManager.Current.Controller as StateMachineController;

                stateMachine.SetTrigger("BackButton");
            }
        }

        private void HandleJumpButtonClickEvent(GameObject go)
        {
            if (jumpButtonEffect != null)
            {
                jumpButtonEffect.Play();
            }
        }

        public void SetJumpButtonScale(float scale)
        {
            // Scales x and y by the same factor and keeps z at 1; for example, 1.5 makes the
            // background half again as large. With no background assigned the call does nothing.
            if (jumpButtonBackground)
                jumpButtonBackground.rectTransform.localScale = new Vector3(scale, scale, 1);
        }

        public void ToggleJumpButton(bool show)
        {
            // Activates or deactivates tweenRoot rather than jumpButton itself.
            tweenRoot.SetActive(show);
        }
    }
}
