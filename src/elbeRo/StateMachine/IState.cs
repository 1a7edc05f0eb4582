namespace elbeRo.StateMachine
{
    using elbeRo.Graphs;

    public interface IState : INode
    {
        int NumActions { get; }

        IAction GetAction(int i);

        void OnEnter();

        void OnExit();

        void OnUpdate();

        void OnLateUpdate();

        void OnFixedUpdate();

        void OnAnimatorIK(int layer);
    }
}
