#region

using elbeRo.StateMachine;

#endregion



namespace HorseHotel.GameLogic.World.Tutorial.Actions {
    /// <summary>
    /// Marks minigame actions that tutorial graphs may use too.
    /// </summary>
    public interface ITutorialStateMachineAction : IAction {}
}
