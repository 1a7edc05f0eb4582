namespace elbeRo.StateMachine.Parameters
{
    using System;

    /// <summary>
    /// Holds only UnityEngine.Object, unlike InstanceParameter's plain object; no conversions.
    /// </summary>
    [Serializable]
    public class ObjectParameter : AbstractParameter<UnityEngine.Object>
    {
    }
}
