namespace elbeRo.StateMachine
{
    /// <summary>
    /// A state machine transition: a graph transition that also follows its source state.
    /// </summary>
    public interface ITransition : Graphs.ITransition
    {
        void OnStateEntered();

        void OnStateUpdated();

        void OnStateExit();
    }
}
