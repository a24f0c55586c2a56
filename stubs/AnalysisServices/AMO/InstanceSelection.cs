// Stand-in for the AMO core (Microsoft.AnalysisServices): InstanceSelection, how the client should offer the members of an attribute.
namespace Microsoft.AnalysisServices
{
    /// <summary>How the client should offer the members of an attribute.</summary>
    public enum InstanceSelection
    {
        None
    }
}
