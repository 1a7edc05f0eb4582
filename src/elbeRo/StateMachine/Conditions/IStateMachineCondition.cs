namespace elbeRo.StateMachine.Conditions
{
    /// <summary>
    /// Marks conditions that fit any state machine, not only those of one kind of graph.
    /// </summary>
    public interface IStateMachineCondition : ICondition
    {
    }
}
