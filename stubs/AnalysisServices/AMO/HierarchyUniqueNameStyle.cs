// Stand-in for the AMO core (Microsoft.AnalysisServices): HierarchyUniqueNameStyle, how the unique names of hierarchies are built.
namespace Microsoft.AnalysisServices
{
    /// <summary>How the unique names of hierarchies are built.</summary>
    public enum HierarchyUniqueNameStyle
    {
        None
    }
}
