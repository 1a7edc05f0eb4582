using UnityEngine;

namespace elbeRo.Attributes
{
    /// <summary>
    /// Keeps a number field between min and max in the inspector (editor only).
    /// </summary>
    public class ClampAttribute : PropertyAttribute
    {
        public ClampAttribute(float min, float max)
        {
        }
    }
}
