// Stand-in for the AMO core (Microsoft.AnalysisServices): DependencyType, the kind of a dependency between objects.
namespace Microsoft.AnalysisServices
{
    /// <summary>The kind of a dependency between objects.</summary>
    public enum DependencyType
    {
        Regular
    }
}
