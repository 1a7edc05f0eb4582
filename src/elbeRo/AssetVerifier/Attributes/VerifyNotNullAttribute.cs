using System;

namespace elbeRo.AssetVerifier.Attributes
{
    /// <summary>
    /// The asset verifier checks that the field is set (editor only).
    /// </summary>
    [AttributeUsage(AttributeTargets.Field)]
    public class VerifyNotNullAttribute : Attribute
    {
    }
}
