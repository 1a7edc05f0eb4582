/*
 * Makes a draggable 2D item for the brush minigame. While it is dragged its image is hidden, a
 * brush is instantiated through the minigame's state machine, and the interaction bar slides out.
 * On release the item snaps back to its start position.
 */
using elbeRo.StateMachine;

using HorseHotel.GameLogic.Minigames;
using HorseHotel.Input;

using UnityEngine;
using UnityEngine.UI;

namespace HorseHotel.UI.Menus.MinigameBrush
{
    /// <description>
    /// UI: Minigame DragDropItem 2D.
    /// </description>
    [AddComponentMenu("UI/Menus/UI: Minigame Brush DragDropItem2D")]
    public sealed class UIMinigameBrushDragDropItem2D : DragDropItem2D
    {
        #region Fields

        private Vector3 originalPosition;
        #endregion


        #region MonoBehaviour

        protected override void Awake()
        {
            base.Awake();

            // The position is captured once here, and every OnEndDrag restores it, so the item
            // always returns to where it sat at Awake.
            this.originalPosition = this.cachedTransform.localPosition;
        }

        #endregion


        #region Methods

        public override void OnBeginDrag(UnityEngine.EventSystems.PointerEventData eventData)
        {
            base.OnBeginDrag(eventData);

            // The base drag handling runs first. The image hiding, brush trigger and bar tween
            // happen only for an interactable item.
            if (this.Interactable == true)
            {
                this.cachedGameObject.GetComponent<Image>().enabled = false;

                // This requires a running minigame whose Controller is a StateMachineController.
                // Current is not checked here, and the cast result is used directly.
                StateMachineController controller = MinigameRuntimeManager.Current.Controller as StateMachineController;

				controller.SetTrigger("InstantiateBrush");

                UIMinigameBrush.Instance.InteractionBarTransition.TweenOut();
            }
        }

        public override void OnEndDrag(UnityEngine.EventSystems.PointerEventData eventData)
        {
            base.OnEndDrag(eventData);

            // The reset and the re-enabled image happen even for a non-interactable item, but the
            // bar only tweens back in when the item is interactable, mirroring OnBeginDrag.
            this.cachedTransform.localPosition = originalPosition;
            this.cachedGameObject.GetComponent<Image>().enabled = true;

            if (this.Interactable == true)
            {
                UIMinigameBrush.Instance.InteractionBarTransition.TweenIn();
            }
        }
        #endregion
    }
}
