// Stand-in for the AMO core (Microsoft.AnalysisServices): MeasureGroupAttributeType, the kind of a measure group attribute.
namespace Microsoft.AnalysisServices
{
    /// <summary>The kind of a measure group attribute.</summary>
    public enum MeasureGroupAttributeType
    {
        Granularity,
        RegularMeasureGroupAttribute
    }
}
