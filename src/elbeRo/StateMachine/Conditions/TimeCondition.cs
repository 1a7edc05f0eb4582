namespace elbeRo.StateMachine.Conditions
{
    using elbeRo.StateMachine.Parameters;

    using UnityEngine;

    /// <summary>
    /// Passes once the source state has been active for the given seconds.
    /// </summary>
    public class TimeCondition : SerializedCondition, IStateMachineCondition
    {
        [SerializeField]
        private FloatParameter seconds;

        private float elapsed;

        public override bool Validate()
        {
            return this.elapsed >= this.seconds.Value;
        }

        public override void OnStateEntered()
        {
            this.elapsed = 0f;
        }

        public override void OnStateUpdated()
        {
            this.elapsed += Time.deltaTime;
        }
    }
}
