using System;
using UnityEngine;

namespace elbeRo.Attributes
{
    /// <summary>
    /// Shows a preview of the referenced object of the given type (editor only).
    /// </summary>
    public class PreviewAttribute : PropertyAttribute
    {
        public PreviewAttribute(Type type)
        {
        }
    }
}
