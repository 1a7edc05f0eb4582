namespace elbeRo.StateMachine.Parameters
{
    using System;

    using UnityEngine;

    /// <summary>
    /// No implicit conversion, unlike Vector3Parameter; read Value directly.
    /// </summary>
    [Serializable]
    public class Vector2Parameter : AbstractParameter<Vector2>
    {
    }
}
