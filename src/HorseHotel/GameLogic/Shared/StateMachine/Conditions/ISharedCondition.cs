#region

using elbeRo.StateMachine.Conditions;

#endregion



namespace HorseHotel.GameLogic.Shared.StateMachine.Conditions {
    /// <summary>
    /// A condition for any of the game's graphs.
    /// </summary>
    public interface ISharedCondition : ICondition {}
}
