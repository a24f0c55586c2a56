// Stand-in for the AMO core (Microsoft.AnalysisServices): ValidationOptions, what the validation reports.
namespace Microsoft.AnalysisServices
{
    /// <summary>What the validation reports.</summary>
    public enum ValidationOptions
    {
        AddWarnings
    }
}
