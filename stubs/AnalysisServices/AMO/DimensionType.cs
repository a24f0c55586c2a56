// Stand-in for the AMO core (Microsoft.AnalysisServices): DimensionType, the kind of a dimension.
namespace Microsoft.AnalysisServices
{
    /// <summary>The kind of a dimension.</summary>
    public enum DimensionType
    {
        Regular,
        Time,
        Accounts
    }
}
