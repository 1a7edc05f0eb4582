namespace elbeRo.StateMachine.Parameters
{
    using System;

    using UnityEngine;

    [Serializable]
    public class QuaternionParameter : AbstractParameter<Quaternion>
    {
        /// <summary>
        /// One way only, to Quaternion; converting a null parameter throws.
        /// </summary>
        public static implicit operator Quaternion(QuaternionParameter parameter)
        {
            return parameter.Value;
        }
    }
}
