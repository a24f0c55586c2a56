// Stand-in for the AMO core (Microsoft.AnalysisServices): AggregationUsage, how an attribute is considered for aggregations.
namespace Microsoft.AnalysisServices
{
    /// <summary>How an attribute is considered for aggregations.</summary>
    public enum AggregationUsage
    {
        Default
    }
}
