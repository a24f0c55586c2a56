// Stand-in for the AMO core (Microsoft.AnalysisServices): MemberKeysUnique, whether the member keys of a hierarchy are unique.
namespace Microsoft.AnalysisServices
{
    /// <summary>Whether the member keys of a hierarchy are unique.</summary>
    public enum MemberKeysUnique
    {
        None
    }
}
