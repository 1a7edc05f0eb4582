using System;

namespace elbeRo.Attributes
{
    /// <summary>
    /// Allows only one sub-asset component of the given type per owner (editor only).
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, Inherited = true)]
    public class DisallowMultipleComponentAttribute : Attribute
    {
        public DisallowMultipleComponentAttribute(Type type)
        {
        }
    }
}
