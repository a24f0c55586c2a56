// Stand-in for the AMO core (Microsoft.AnalysisServices): DiscretizationMethod, how the members of an attribute are grouped into ranges.
namespace Microsoft.AnalysisServices
{
    /// <summary>How the members of an attribute are grouped into ranges.</summary>
    public enum DiscretizationMethod
    {
        None
    }
}
