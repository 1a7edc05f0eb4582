using System;

namespace elbeRo.AssetVerifier.Attributes
{
    /// <summary>
    /// The asset verifier checks that the localization id in the field exists (editor only).
    /// </summary>
    [AttributeUsage(AttributeTargets.Field)]
    public class VerifyLocalizationAvailableAttribute : Attribute
    {
    }
}
