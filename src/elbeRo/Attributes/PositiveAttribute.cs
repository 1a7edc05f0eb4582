using UnityEngine;

namespace elbeRo.Attributes
{
    /// <summary>
    /// Keeps a number field at zero or above in the inspector (editor only).
    /// </summary>
    public class PositiveAttribute : PropertyAttribute
    {
    }
}
