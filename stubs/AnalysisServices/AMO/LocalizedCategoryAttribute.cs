// Stand-in for the AMO core (Microsoft.AnalysisServices): LocalizedCategoryAttribute, a property category read from the AMO strings.
namespace Microsoft.AnalysisServices
{
    using System;
    using System.ComponentModel;

    /// <summary>A category whose text is the AMO string under the key.</summary>
    [AttributeUsage(AttributeTargets.All)]
    internal sealed class LocalizedCategoryAttribute : CategoryAttribute
    {
        /// <summary>Creates the attribute for the string key.</summary>
        public LocalizedCategoryAttribute(string key) : base(key)
        {
        }

        /// <summary>The text under the key, or null so that the key itself is shown.</summary>
        protected override string GetLocalizedString(string value)
        {
            return SR.Keys.GetString(value);
        }
    }
}
