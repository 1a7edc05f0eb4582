namespace elbeRo.StateMachine.Conditions
{
    using elbeRo.StateMachine.Parameters;

    using UnityEngine;

    /// <summary>
    /// Passes while the trigger is set (StateMachineController.SetTrigger) and resets it when its
    /// transition is taken, so one SetTrigger fires one transition.
    /// </summary>
    public class TriggerCondition : SerializedCondition, IStateMachineCondition
    {
        [SerializeField]
        private BoolParameter trigger;

        public override bool Validate()
        {
            return this.trigger.Value;
        }

        public override void OnTransitioned()
        {
            this.trigger.Value = false;
        }
    }
}
