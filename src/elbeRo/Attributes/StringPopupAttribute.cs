using UnityEngine;

namespace elbeRo.Attributes
{
    /// <summary>
    /// Offers the given strings as choices for a string field (editor only).
    /// </summary>
    public class StringPopupAttribute : PropertyAttribute
    {
        public StringPopupAttribute(params string[] options)
        {
        }
    }
}
