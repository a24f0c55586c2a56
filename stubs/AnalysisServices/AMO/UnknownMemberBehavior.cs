// Stand-in for the AMO core (Microsoft.AnalysisServices): UnknownMemberBehavior, whether a dimension has an unknown member and how it shows.
namespace Microsoft.AnalysisServices
{
    /// <summary>Whether a dimension has an unknown member and how it shows.</summary>
    public enum UnknownMemberBehavior
    {
        None,
        Visible,
        Hidden
    }
}
