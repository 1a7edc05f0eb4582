#region

using elbeRo.StateMachine.Conditions;

#endregion



namespace HorseHotel.GameLogic.Minigames.StateMachine.Conditions {
    /// <summary>
    /// A condition for minigame graphs.
    /// </summary>
    public interface IMinigameStateMachineCondition : ICondition {}
}
