// Stand-in for the AMO core (Microsoft.AnalysisServices): CalculationType, the kind of a calculation of the MDX script.
namespace Microsoft.AnalysisServices
{
    /// <summary>The kind of a calculation of the MDX script.</summary>
    public enum CalculationType
    {
        Member
    }
}
