/*
 * On state entry, passes the configured status to ToggleUIActivation on a DragDropItem2D read from
 * an instance parameter. A null value or any other type is skipped.
 */
using HorseHotel.GameLogic.Items;
using HorseHotel.GameLogic.World.Tutorial.Actions;
using HorseHotel.Input;
using elbeRo.StateMachine.Parameters;
using UnityEngine;

namespace HorseHotel.GameLogic.Minigames.StateMachine.Actions.Minigames {
    [AddComponentMenu("HorseHotel/Minigame/Toggle Minigame DragDropItem")]
    public sealed class ToggleMinigameDragDropItem : AbstractAction, ITutorialStateMachineAction {

        [SerializeField] private InstanceParameter dragDropItemParameter;
        /// <summary>
        /// A plain serialized field, not a state machine parameter, so it is fixed on the component
        /// and not changed by the running state machine.
        /// </summary>
        [SerializeField] private DragDropItemStatus status;

        #region Methods

        public override void OnStateEnter() {
            base.OnStateEnter();

            DragDropItem2D dragDropItem = this.dragDropItemParameter.Value as DragDropItem2D;
            if (dragDropItem) {
                dragDropItem.ToggleUIActivation(this.status);
            }
        }

        #endregion Methods

    }

}
