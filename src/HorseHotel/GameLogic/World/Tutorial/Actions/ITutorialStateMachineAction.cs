namespace HorseHotel.GameLogic.World.Tutorial.Actions
{
    /// <summary>
    /// Marks a state machine action that tutorials may use.
    /// </summary>
    public interface ITutorialStateMachineAction
    {
    }
}
