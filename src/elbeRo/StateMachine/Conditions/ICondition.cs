namespace elbeRo.StateMachine.Conditions
{
    public interface ICondition
    {
        bool Enabled { get; }

        bool Validate();
    }
}
