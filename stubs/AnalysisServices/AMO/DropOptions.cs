// Stand-in for the AMO core (Microsoft.AnalysisServices): DropOptions, what Drop does with the dependents of the object.
namespace Microsoft.AnalysisServices
{
    /// <summary>What Drop does with the dependents of the object.</summary>
    public enum DropOptions
    {
        AlterOrDeleteDependents,
        IgnoreFailures
    }
}
