// Stand-in for the AMO core (Microsoft.AnalysisServices): MeasureGroupType, the kind of a measure group.
namespace Microsoft.AnalysisServices
{
    /// <summary>The kind of a measure group.</summary>
    public enum MeasureGroupType
    {
        Regular
    }
}
