namespace elbeRo.StateMachine.Parameters
{
    using System;

    using UnityEngine;

    [Serializable]
    public class GameObjectParameter : AbstractParameter<GameObject>
    {
        public static implicit operator GameObjectParameter(GameObject value)
        {
            return new GameObjectParameter { Value = value };
        }
    }
}
