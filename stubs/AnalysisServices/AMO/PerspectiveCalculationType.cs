// Stand-in for the AMO core (Microsoft.AnalysisServices): PerspectiveCalculationType, the kind of a calculation shown in a perspective.
namespace Microsoft.AnalysisServices
{
    /// <summary>The kind of a calculation shown in a perspective.</summary>
    public enum PerspectiveCalculationType
    {
        Member
    }
}
