namespace elbeRo.StateMachine.Conditions
{
    using elbeRo.StateMachine.Parameters;

    using UnityEngine;

    /// <summary>
    /// Compares the parameter with a value (a constant or another parameter).
    /// </summary>
    public class IntCondition : SerializedCondition, IStateMachineCondition
    {
        public enum Comparison
        {
            Equal,
            Greater,
            GreaterOrEqual
        }

        [SerializeField]
        private IntParameter parameter;

        [SerializeField]
        private Comparison comparison;

        [SerializeField]
        private IntParameter value;

        /// <summary>
        /// Reads parameter as left and value as right, so Greater means parameter &gt; value. A
        /// null field throws here.
        /// </summary>
        public override bool Validate()
        {
            int a = this.parameter.Value;
            int b = this.value.Value;

            switch ( this.comparison )
            {
                case Comparison.Equal:
                    return a == b;
                case Comparison.Greater:
                    return a > b;
                // GreaterOrEqual, and any value outside the three named members, gives a >= b.
                default:
                    return a >= b;
            }
        }
    }
}
