/*
 * Empty base interface that IStateMachineCondition extends to mark conditions.
 */
namespace elbeRo.StateMachine.Conditions
{
    public interface ICondition
    {
    }
}
