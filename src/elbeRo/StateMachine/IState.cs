namespace elbeRo.StateMachine
{
    using elbeRo.Graphs;

    /// <summary>
    /// A graph node that also takes enter, exit and update hooks.
    /// </summary>
    public interface IState : INode
    {
        void OnEnter();

        void OnExit();

        void OnUpdate();
    }
}
