#region

using elbeRo.StateMachine;

#endregion



namespace HorseHotel.GameLogic.Minigames.StateMachine.Actions {
    /// <summary>
    /// An action for minigame graphs.
    /// </summary>
    public interface IMinigameStateMachineAction : IAction {
        /// <summary>
        /// False while the action waits for something; see ActionsFinishedCondition.
        /// </summary>
        bool IsFinished { get; }
    }
}
