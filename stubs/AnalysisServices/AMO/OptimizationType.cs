// Stand-in for the AMO core (Microsoft.AnalysisServices): OptimizationType, how an attribute or hierarchy is indexed.
namespace Microsoft.AnalysisServices
{
    /// <summary>How an attribute or hierarchy is indexed.</summary>
    public enum OptimizationType
    {
        FullyOptimized,
        Regular
    }
}
