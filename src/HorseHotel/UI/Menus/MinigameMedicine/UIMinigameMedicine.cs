/*
 * Runs the medicine minigame's menu, where the back button and the escape key cancel the running
 * minigame outright rather than setting a state-machine trigger. Each draggable item hides its own
 * image while dragged, sets an "Instantiate" trigger on the minigame's state machine and slides
 * the UI bar out. On release the item snaps back to where it started and the bar slides back in.
 * Items reach the bar through the UIMinigameMedicine singleton's UiBarTransition.
 */
using elbeRo.AssetVerifier.Attributes;
using elbeRo.UI.UGUI;
using HorseHotel.GameLogic.Minigames;
using UnityEngine;
using System.Collections.Generic;
using elbeRo.StateMachine;
using HorseHotel.Input;
using UnityEngine.EventSystems;
using elbeRo.UI.Transition;
using UnityEngine.UI;

namespace HorseHotel.UI.Menus.MinigameMedicine
{
    [AddComponentMenu("HorseHotel/UI/Menus/MinigameMedicine/UI: MinigameMedicine")]
    public class UIMinigameMedicine : AbstractMenuSingleton<UIMinigameMedicine>
    {
        [VerifyNotNull]
        [SerializeField]
        [Header("Buttons")]
        private GameObject backButton;

        [SerializeField]
        private List<UIMinigameMedicineDragDropItem2D> dragDropItems;

        [SerializeField]
        private PositionTransition uiBarTransition;

        public List<UIMinigameMedicineDragDropItem2D> DragDropItems
        {
            get { return dragDropItems; }
        }

        public PositionTransition UiBarTransition
        {
            get { return uiBarTransition; }
        }

        // ------------------------------------------------
        // [UNITY] AWAKE()
        // ------------------------------------------------
        protected override void Awake()
        {
            base.Awake();

            UGUIEventListener.Get(backButton).onPointerClick += HandleBackButtonClickEvent;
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
        private void HandleBackButtonClickEvent(GameObject go)
        {
            // Does nothing when no minigame is running.
            if (MinigameRuntimeManager.Current)
            {
                MinigameRuntimeManager.Current.CancelMinigame();
            }
        }
    }

    [AddComponentMenu("UI/Menus/UIMinigameMedicineDragDropItem2D")]
    public sealed class UIMinigameMedicineDragDropItem2D : DragDropItem2D
    {
        /// <summary>
        /// Local position recorded in Awake and restored at the end of every drag.
        /// </summary>
        private Vector3 originalPosition;

        protected override void Awake()
        {
            base.Awake();

            originalPosition = cachedTransform.localPosition;
        }

        public override void OnBeginDrag(PointerEventData eventData)
        {
            base.OnBeginDrag(eventData);

            // Only an interactable item hides its image, fires the trigger and slides the bar out;
            // this needs a running minigame whose controller is a StateMachineController.
            if (Interactable)
            {
               cachedGameObject.GetComponent<Image>().enabled = false;

               var stateMachine = MinigameRuntimeManager.Current.Controller as StateMachineController;
               stateMachine.SetTrigger("Instantiate");
                
               UIMinigameMedicine.Instance.UiBarTransition.TweenOut(-1);
            }
        }

        public override void OnEndDrag(PointerEventData eventData)
        {
            base.OnEndDrag(eventData);

            // Runs whether or not the item was interactable, so the item returns to its start and
            // the bar tweens in after every drag.
            cachedTransform.localPosition = originalPosition;
            cachedGameObject.GetComponent<Image>().enabled = true;

            UIMinigameMedicine.Instance.UiBarTransition.TweenIn(-1);
        }
    }
}
