using UnityEngine;

namespace elbeRo.Attributes
{
    /// <summary>
    /// Limits of a MinMaxFloat / MinMaxInt field (editor only).
    /// </summary>
    public class MinMaxRangeAttribute : PropertyAttribute
    {
        public MinMaxRangeAttribute(float min, float max)
        {
        }
    }
}
