namespace elbeRo.StateMachine.Actions
{
    using elbeRo.StateMachine.Parameters;

    using UnityEngine;

    /// <summary>
    /// Adds the amount to the value on state entry.
    /// </summary>
    [AddComponentMenu("elbeRo/Math/Add Int")]
    public class AddInt : SerializedAction, IStateMachineAction
    {
        [SerializeField]
        private IntParameter value;

        [SerializeField]
        private IntParameter amount;

        public override void OnStateEnter()
        {
            base.OnStateEnter();

            this.value.Value += this.amount.Value;
        }
    }
}
