using System;

namespace elbeRo.AssetVerifier.Attributes
{
    /// <summary>
    /// The asset verifier checks that the field is set and not empty (editor only).
    /// </summary>
    [AttributeUsage(AttributeTargets.Field)]
    public class VerifyNotNullOrEmptyAttribute : Attribute
    {
    }
}
