namespace elbeRo.StateMachine.Parameters
{
    using System;

    [Serializable]
    public class BoolParameter : AbstractParameter<bool>
    {
        /// <summary>
        /// Converts both ways; a bool becomes a new parameter, a null parameter throws.
        /// </summary>
        public static implicit operator BoolParameter(bool value)
        {
            return new BoolParameter { Value = value };
        }

        public static implicit operator bool(BoolParameter parameter)
        {
            return parameter.Value;
        }
    }
}
