// Stand-in for the AMO core (Microsoft.AnalysisServices): DismissedValidationRuleCollection, the rules whose warnings are not wanted.
namespace Microsoft.AnalysisServices
{
    using System.Collections;

    /// <summary>The rules whose warnings are not wanted anywhere.</summary>
    public sealed class DismissedValidationRuleCollection : CollectionBase
    {
        /// <summary>Dismisses the rule.</summary>
        public int Add(ValidationRule rule)
        {
            return List.Add(rule);
        }

        /// <summary>Tells whether the rule has been dismissed.</summary>
        public bool Contains(ValidationRule rule)
        {
            return List.Contains(rule);
        }
    }
}
