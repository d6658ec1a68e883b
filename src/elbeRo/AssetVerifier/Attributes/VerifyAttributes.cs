/*
 * Marks for the asset verifier, which checks serialized fields in the editor: not null, not
 * empty, a list without gaps, and a localization key that exists. They carry no logic.
 */
using System;

namespace elbeRo.AssetVerifier.Attributes
{
    [AttributeUsage(AttributeTargets.Field)]
    public sealed class VerifyNotNullAttribute : Attribute { }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class VerifyNotEmptyAttribute : Attribute { }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class VerifyContiguousAttribute : Attribute { }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class VerifyLocalizationAvailableAttribute : Attribute { }

    /// <summary>The string field holds a localization key.</summary>
    [AttributeUsage(AttributeTargets.Field)]
    public sealed class LocalizedStringAttribute : Attribute { }
}
