using UnityEngine;

namespace elbeRo.Attributes
{
    /// <summary>
    /// Shows a float field of seconds as a time span (editor only).
    /// </summary>
    public class TimeSpanAttribute : PropertyAttribute
    {
    }
}
