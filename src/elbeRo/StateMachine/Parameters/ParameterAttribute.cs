namespace elbeRo.StateMachine.Parameters
{
    using System;

    using UnityEngine;

    /// <summary>
    /// Restricts which form a parameter field may take in the graph editor.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field)]
    public class ParameterAttribute : PropertyAttribute
    {
        public enum Type
        {
            Any,
            ParameterReference
        }

        public ParameterAttribute()
        {
            this.AllowedType = Type.Any;
        }

        public Type AllowedType { get; set; }
    }
}
