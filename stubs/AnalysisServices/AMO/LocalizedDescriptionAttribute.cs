// Stand-in for the AMO core (Microsoft.AnalysisServices): LocalizedDescriptionAttribute, a property description read from the AMO strings.
namespace Microsoft.AnalysisServices
{
    using System;
    using System.ComponentModel;

    /// <summary>A description whose text is the AMO string under the key, looked up on first use.</summary>
    [AttributeUsage(AttributeTargets.All)]
    internal sealed class LocalizedDescriptionAttribute : DescriptionAttribute
    {
        private bool localized;

        /// <summary>Creates the attribute for the string key.</summary>
        public LocalizedDescriptionAttribute(string key) : base(key)
        {
        }

        /// <summary>The text under the key, or the key when there is no text.</summary>
        public override string Description
        {
            get
            {
                if (!localized)
                {
                    localized = true;
                    string text = SR.Keys.GetString(DescriptionValue);
                    if (text != null)
                    {
                        DescriptionValue = text;
                    }
                }
                return DescriptionValue;
            }
        }
    }
}
