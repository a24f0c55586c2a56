// Stand-in for the AMO core (Microsoft.AnalysisServices): OverrideBehavior, how an attribute relationship overrides the coordinate.
namespace Microsoft.AnalysisServices
{
    /// <summary>How an attribute relationship overrides the coordinate.</summary>
    public enum OverrideBehavior
    {
        Strong
    }
}
