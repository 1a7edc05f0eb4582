using System;

namespace elbeRo.AssetVerifier.Attributes
{
    /// <summary>
    /// The asset verifier checks that a list or array has no null entries between its entries (editor only).
    /// </summary>
    [AttributeUsage(AttributeTargets.Field)]
    public class VerifyContiguousAttribute : Attribute
    {
    }
}
