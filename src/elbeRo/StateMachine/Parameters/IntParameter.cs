namespace elbeRo.StateMachine.Parameters
{
    using System;

    [Serializable]
    public class IntParameter : AbstractParameter<int>
    {
        /// <summary>
        /// One way only: no operator builds an IntParameter from an int. Null throws.
        /// </summary>
        public static implicit operator int(IntParameter parameter)
        {
            return parameter.Value;
        }
    }
}
