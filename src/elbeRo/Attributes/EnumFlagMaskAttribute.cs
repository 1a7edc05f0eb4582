using UnityEngine;

namespace elbeRo.Attributes
{
    /// <summary>
    /// Shows a flags enum field as a mask (editor only).
    /// </summary>
    public class EnumFlagMaskAttribute : PropertyAttribute
    {
    }
}
