/*
 * Writes the ItemSettings of a dragged treat item into the result parameter once on state entry
 * and, if everyFrame is set, again on each state update. When nothing is being dragged, or no
 * dragged item is a treat drag-drop item, the result keeps whatever value it held before.
 */
using System.Collections.Generic;
using HorseHotel.GameLogic.AssetDatabase;
using HorseHotel.UI.Menus.MinigameTreat;
using elbeRo.StateMachine.Parameters;
using elbeRo.UI.UGUI;
using UnityEngine;

namespace HorseHotel.GameLogic.Minigames.StateMachine.Actions.Minigames {
    [AddComponentMenu("HorseHotel/Minigame/Get Treat Minigame DragDropItem")]
    public sealed class GetTreatMinigameDragDropItem : AbstractAction {

        [SerializeField]
        private ObjectParameter result;

        [SerializeField]
        private BoolParameter everyFrame;

        #region Methods

        public override void OnStateEnter() {
            base.OnStateEnter();

            this.CheckDraggedItemsForTreatDragDropItems();
        }

        public override void OnStateUpdated() {
            base.OnStateUpdated();

            if (this.everyFrame) {
                this.CheckDraggedItemsForTreatDragDropItems();
            }
        }

        private void CheckDraggedItemsForTreatDragDropItems() {
            if (AbstractDragDropItem.IsAnyDrag) {
                List<AbstractDragDropItem> draggedItems = AbstractDragDropItem.DraggedItems;
                // The scan stops at the first treat item in DraggedItems order, so with several
                // treats dragged at once only the earliest one listed is reported.
                for (int i = 0; i < draggedItems.Count; i++) {
                    UIMinigameTreatDragDropItem2D item = draggedItems[i] as UIMinigameTreatDragDropItem2D;
                    if (item) {
                        this.result.Value = item.ItemSettings;
                        break;
                    }
                }
            }
        }

        #endregion Methods

    }

}
