// Stand-in for the AMO core (Microsoft.AnalysisServices): ProactiveCachingAggregationStorage, how proactive caching keeps aggregations.
namespace Microsoft.AnalysisServices
{
    /// <summary>How proactive caching keeps aggregations.</summary>
    public enum ProactiveCachingAggregationStorage
    {
        Regular
    }
}
