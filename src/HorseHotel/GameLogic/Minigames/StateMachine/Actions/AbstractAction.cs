#region

using HorseHotel.GameLogic.Minigames.StateMachine.States;
using elbeRo.StateMachine;

#endregion



namespace HorseHotel.GameLogic.Minigames.StateMachine.Actions {
    /// <summary>
    /// Base of the minigame actions.
    /// </summary>
    public abstract class AbstractAction : SerializedAction, IMinigameStateMachineAction {
        /// <summary>
        /// The runtime of the minigame whose graph holds this action's state.
        /// </summary>
        public MinigameRuntime Runtime => (State as AbstractMinigameState).StateMachine.Runtime;

        /// <summary>
        /// True unless the action sets it while it waits.
        /// </summary>
        public bool IsFinished { get; set; } = true;
    }
}
