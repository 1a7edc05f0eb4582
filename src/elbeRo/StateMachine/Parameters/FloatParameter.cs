namespace elbeRo.StateMachine.Parameters
{
    using System;

    /// <summary>
    /// No implicit conversions, unlike IntParameter; read Value directly.
    /// </summary>
    [Serializable]
    public class FloatParameter : AbstractParameter<float>
    {
    }
}
