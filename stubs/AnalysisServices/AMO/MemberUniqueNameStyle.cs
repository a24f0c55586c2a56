// Stand-in for the AMO core (Microsoft.AnalysisServices): MemberUniqueNameStyle, how the unique names of members are built.
namespace Microsoft.AnalysisServices
{
    /// <summary>How the unique names of members are built.</summary>
    public enum MemberUniqueNameStyle
    {
        None
    }
}
