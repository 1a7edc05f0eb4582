// Stand-in for BrightLib.Properties (an outside inspector-drawer library), not the real library: a marker attribute only.
using UnityEngine;

namespace BrightLib.Properties
{
    /// <summary>Marks a string field as the name of an animator parameter of the given type on the Target animator field.</summary>
    public sealed class AnimatorParameterAttribute : PropertyAttribute
    {
        public AnimatorParameterAttribute(AnimatorControllerParameterType type) { }
        public string Target { get; set; }
    }
}
