/*
 * Base for the stable's sub-minigame menus. On each enable it caches the running minigame's state
 * machine, so MinigameRuntimeManager.Current must be set by then. The back button and the escape
 * key both set that machine's "Return" trigger.
 */
using HorseHotel.GameLogic.Minigames;
using elbeRo.AssetVerifier.Attributes;
using elbeRo.StateMachine;
using elbeRo.UI.UGUI;
using UnityEngine;
namespace HorseHotel.UI.Menus.MinigameStable
{
    /// <summary>
    /// The singleton's type argument is this abstract base, so Instance is typed as
    /// AbstractUIStableSubMinigame rather than as a concrete subclass.
    /// </summary>
    public abstract class AbstractUIStableSubMinigame : AbstractMenuSingleton<AbstractUIStableSubMinigame>
    {
        [VerifyNotNull]
        [SerializeField]
        [Header("Buttons")]
        private GameObject backButton;

        private StateMachineController controller;

        protected override void Awake()
        {
            base.Awake();

            UGUIEventListener.Get(backButton).onPointerClick += HandleBackButtonClickEvent;
        }

        protected override void OnEnable()
        {
            base.OnEnable();

            // Fetched again on every enable, so the handler uses the state machine of whichever
            // minigame is running when the menu is shown.
            controller = MinigameRuntimeManager.Current.Controller as StateMachineController;
        }

        // ------------------------------------------------
        // [UI] HANDLE EVENT: ESCAPE
        // ------------------------------------------------
        protected override void HandleEscapeEvent()
        {
            base.HandleEscapeEvent();

            // Send click through to button so that Magic UI manager doesn't have to deal with this.

            UGUIEventListener.Get(backButton).OnPointerClick();
        }


        // ------------------------------------------------
        // [UI] HANDLE EVENT: BUTTON CLICK
        // ------------------------------------------------
        protected void HandleBackButtonClickEvent(GameObject go)
        {
            // Protected so subclasses can reuse it; relies on OnEnable having cached controller.
            controller.SetTrigger("Return");
        }
    }
}
