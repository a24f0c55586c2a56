// Stand-in for the AMO core (Microsoft.AnalysisServices): RootIfValue, what makes a member of a parent attribute a root.
namespace Microsoft.AnalysisServices
{
    /// <summary>What makes a member of a parent attribute a root.</summary>
    public enum RootIfValue
    {
        NullValue
    }
}
