namespace elbeRo.StateMachine.Parameters
{
    using System;

    /// <summary>
    /// Holds any object, not only Unity ones; no conversions defined.
    /// </summary>
    [Serializable]
    public class InstanceParameter : AbstractParameter<object>
    {
    }
}
