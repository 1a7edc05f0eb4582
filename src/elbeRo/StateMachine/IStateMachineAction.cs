namespace elbeRo.StateMachine
{
    /// <summary>
    /// Marks actions that fit any state machine, not only those of one kind of graph.
    /// </summary>
    public interface IStateMachineAction : IAction
    {
    }
}
