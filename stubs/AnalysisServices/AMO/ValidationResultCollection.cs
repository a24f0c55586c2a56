// Stand-in for the AMO core (Microsoft.AnalysisServices): ValidationResultCollection, the design warnings found by a validation.
namespace Microsoft.AnalysisServices
{
    using System.Collections;

    /// <summary>The design warnings found by a validation.</summary>
    public sealed class ValidationResultCollection : ReadOnlyCollectionBase
    {
        /// <summary>The warning at the index.</summary>
        public ValidationResult this[int index]
        {
            get { return (ValidationResult)InnerList[index]; }
        }

        /// <summary>Adds the warning of the rule on the object.</summary>
        internal void Add(IModelComponent source, ValidationRule rule, params object[] args)
        {
            InnerList.Add(new ValidationResult(source, rule, rule.TextGet(args)));
        }

        /// <summary>Adds the warning unless the rule, or the rule on this object, has been dismissed.</summary>
        internal void AddIfAllowed(IModelComponent source, ValidationRule rule, DismissedValidationRuleCollection dismissedRules, DismissedValidationResultCollection dismissedResults, params object[] args)
        {
            if ((dismissedRules == null || !dismissedRules.Contains(rule)) && (dismissedResults == null || !dismissedResults.Contains(source, rule)))
            {
                Add(source, rule, args);
            }
        }
    }
}
