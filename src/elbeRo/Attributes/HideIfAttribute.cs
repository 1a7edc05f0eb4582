using UnityEngine;

namespace elbeRo.Attributes
{
    /// <summary>
    /// Hides the field in the inspector while the named field has the given value (editor only).
    /// </summary>
    public class HideIfAttribute : PropertyAttribute
    {
        public HideIfAttribute(string fieldName, bool value)
        {
        }
    }
}
