#region

using elbeRo.StateMachine;

#endregion



namespace HorseHotel.GameLogic.Shared.StateMachine.Actions {
    /// <summary>
    /// An action for any of the game's graphs.
    /// </summary>
    public interface ISharedAction : IAction {
        /// <summary>
        /// False while the action waits for something.
        /// </summary>
        bool IsFinished { get; }
    }
}
