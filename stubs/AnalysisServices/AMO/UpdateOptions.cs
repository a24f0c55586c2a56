// Stand-in for the AMO core (Microsoft.AnalysisServices): UpdateOptions, what Update sends besides the object itself.
namespace Microsoft.AnalysisServices
{
    /// <summary>What Update sends besides the object itself.</summary>
    public enum UpdateOptions
    {
        Default,
        ExpandFull,
        AlterDependents
    }
}
