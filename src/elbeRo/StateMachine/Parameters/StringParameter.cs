namespace elbeRo.StateMachine.Parameters
{
    using System;

    /// <summary>
    /// No implicit conversion to string; read Value directly.
    /// </summary>
    [Serializable]
    public class StringParameter : AbstractParameter<string>
    {
    }
}
