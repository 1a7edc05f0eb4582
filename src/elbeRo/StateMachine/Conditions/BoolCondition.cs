namespace elbeRo.StateMachine.Conditions
{
    using elbeRo.StateMachine.Parameters;

    using UnityEngine;

    /// <summary>
    /// Passes when the parameter equals the expected value.
    /// </summary>
    public class BoolCondition : SerializedCondition, IStateMachineCondition
    {
        [SerializeField]
        private BoolParameter parameter;

        [SerializeField]
        private bool value = true;

        public override bool Validate()
        {
            return this.parameter.Value == this.value;
        }
    }
}
