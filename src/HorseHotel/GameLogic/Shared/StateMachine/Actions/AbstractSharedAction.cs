#region

using elbeRo.StateMachine;

#endregion



namespace HorseHotel.GameLogic.Shared.StateMachine.Actions {
    /// <summary>
    /// Base of the actions shared by the game's graphs.
    /// </summary>
    public abstract class AbstractSharedAction : SerializedAction, ISharedAction {
        /// <summary>
        /// True unless the action sets it while it waits.
        /// </summary>
        public bool IsFinished { get; set; } = true;
    }
}
