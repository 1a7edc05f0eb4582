namespace elbeRo.StateMachine.Conditions
{
    using elbeRo.Input;

    using UnityEngine;

    /// <summary>
    /// Passes while a touch or mouse press is (or, with value false, is not) available.
    /// </summary>
    public class InputCondition : SerializedCondition, IStateMachineCondition
    {
        [SerializeField]
        private bool value = true;

        public override bool Validate()
        {
            return InputHelper.IsInputAvailable() == this.value;
        }
    }
}
