// Stand-in for the AMO core (Microsoft.AnalysisServices): GroupingBehavior, whether the client should group on an attribute.
namespace Microsoft.AnalysisServices
{
    /// <summary>Whether the client should group on an attribute.</summary>
    public enum GroupingBehavior
    {
        EncourageGrouping
    }
}
