using UnityEngine;

namespace elbeRo.Attributes
{
    /// <summary>
    /// Marks a string field that holds a localization id (editor only).
    /// </summary>
    public class LocalizedStringAttribute : PropertyAttribute
    {
    }
}
