using elbeRo.StateMachine.Conditions;
using elbeRo.UI.UGUI;
using UnityEngine;

namespace HorseHotel.GameLogic.Minigames.StateMachine.Conditions
{
    /// <summary>
    /// Passes while an item is dragged (isDragging true) or while none is (false).
    /// </summary>
    public sealed class DragCondition : SerializedCondition, IMinigameStateMachineCondition
    {
        [SerializeField]
        private bool isDragging = true;

        public override bool Validate()
        {
            return AbstractDragDropItem.IsAnyDrag == isDragging;
        }
    }
}
