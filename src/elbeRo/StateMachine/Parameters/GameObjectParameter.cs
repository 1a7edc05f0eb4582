namespace elbeRo.StateMachine.Parameters
{
    using System;

    using UnityEngine;

    /// <summary>
    /// No implicit conversion to GameObject; read Value directly.
    /// </summary>
    [Serializable]
    public class GameObjectParameter : AbstractParameter<GameObject>
    {
    }
}
