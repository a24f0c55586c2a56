// Stand-in for the AMO core (Microsoft.AnalysisServices): AggregationFunction, how a measure rolls up.
namespace Microsoft.AnalysisServices
{
    /// <summary>How a measure rolls up.</summary>
    public enum AggregationFunction
    {
        Sum,
        Count,
        Min,
        Max,
        DistinctCount,
        ByAccount,
        AverageOfChildren,
        FirstChild,
        LastChild,
        FirstNonEmpty,
        LastNonEmpty,
        Default
    }
}
