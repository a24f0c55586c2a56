// Stand-in for the AMO core (Microsoft.AnalysisServices): AggregationType, where an aggregation is kept.
namespace Microsoft.AnalysisServices
{
    /// <summary>Where an aggregation is kept.</summary>
    public enum AggregationType
    {
        Table
    }
}
