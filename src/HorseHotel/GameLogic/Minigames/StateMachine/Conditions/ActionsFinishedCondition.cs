#region

using HorseHotel.GameLogic.Minigames.StateMachine.Actions;
using HorseHotel.GameLogic.Shared.StateMachine.Actions;
using elbeRo.StateMachine;
using elbeRo.StateMachine.Conditions;

#endregion



namespace HorseHotel.GameLogic.Minigames.StateMachine.Conditions {
    /// <summary>
    /// Passes when every enabled minigame or shared action of the transition's source state is
    /// finished (see IsFinished); always passes on a transition without a source state.
    /// </summary>
    public sealed class ActionsFinishedCondition : SerializedCondition, IMinigameStateMachineCondition {
        public override bool Validate() {
            var state = Transition != null ? Transition.Source as SerializedState : null;
            if (state == null) return true;

            for (int i = 0; i < state.NumActions; i++) {
                IAction action = state.GetAction( i );
                if (action == null || !action.Enabled) continue;

                var minigameAction = action as IMinigameStateMachineAction;
                if (minigameAction != null && !minigameAction.IsFinished) return false;

                var sharedAction = action as ISharedAction;
                if (sharedAction != null && !sharedAction.IsFinished) return false;
            }

            return true;
        }
    }
}
