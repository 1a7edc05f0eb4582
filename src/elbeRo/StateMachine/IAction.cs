namespace elbeRo.StateMachine
{
    public interface IAction
    {
        bool Enabled { get; }

        void OnStateEnter();

        void OnStateUpdated();

        void OnStateExit();
    }
}
