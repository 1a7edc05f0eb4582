namespace elbeRo.StateMachine.Actions
{
    using elbeRo.StateMachine.Parameters;

    using UnityEngine;

    /// <summary>
    /// Adds the amount to the value on state entry.
    /// </summary>
    [AddComponentMenu("elbeRo/Math/Add Float")]
    public class AddFloat : SerializedAction, IStateMachineAction
    {
        [SerializeField]
        private FloatParameter value;

        [SerializeField]
        private FloatParameter amount;

        public override void OnStateEnter()
        {
            base.OnStateEnter();

            this.value.Value += this.amount.Value;
        }
    }
}
