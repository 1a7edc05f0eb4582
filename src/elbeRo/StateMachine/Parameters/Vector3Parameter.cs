namespace elbeRo.StateMachine.Parameters
{
    using System;

    using UnityEngine;

    [Serializable]
    public class Vector3Parameter : AbstractParameter<Vector3>
    {
        /// <summary>
        /// One way only, to Vector3; converting a null parameter throws.
        /// </summary>
        public static implicit operator Vector3(Vector3Parameter parameter)
        {
            return parameter.Value;
        }
    }
}
