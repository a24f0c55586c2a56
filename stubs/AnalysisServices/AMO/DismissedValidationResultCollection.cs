// Stand-in for the AMO core (Microsoft.AnalysisServices): DismissedValidationResultCollection, the warnings not wanted on given objects.
namespace Microsoft.AnalysisServices
{
    using System.Collections;

    /// <summary>The warnings that are not wanted on given objects.</summary>
    public sealed class DismissedValidationResultCollection : CollectionBase
    {
        /// <summary>Dismisses the rule on the object.</summary>
        public int Add(IModelComponent source, ValidationRule rule)
        {
            return List.Add(new object[] { source, rule });
        }

        /// <summary>Tells whether the rule has been dismissed on the object.</summary>
        public bool Contains(IModelComponent source, ValidationRule rule)
        {
            foreach (object[] item in List)
            {
                if (item[0] == source && item[1] == rule)
                {
                    return true;
                }
            }
            return false;
        }
    }
}
