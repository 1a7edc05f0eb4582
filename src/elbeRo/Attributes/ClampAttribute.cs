using UnityEngine;

namespace elbeRo.Attributes
{
    /// <summary>
    /// Keeps a number field between min and max in the inspector (editor only).
    /// </summary>
    public class ClampAttribute : PropertyAttribute
    {
        public readonly float min;
        public readonly float max;

        public ClampAttribute(float min, float max)
        {
            this.min = min;
            this.max = max;
        }
    }
}
