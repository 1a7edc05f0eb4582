using UnityEngine;

namespace elbeRo.Attributes
{
    /// <summary>
    /// Limits of a MinMaxFloat / MinMaxInt field (editor only).
    /// </summary>
    public class MinMaxRangeAttribute : PropertyAttribute
    {
        public readonly float min;
        public readonly float max;

        public MinMaxRangeAttribute(float min, float max)
        {
            this.min = min;
            this.max = max;
        }
    }
}
