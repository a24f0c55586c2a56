// Stand-in for the AMO core (Microsoft.AnalysisServices): MembersWithData, where the data of non-leaf members shows.
namespace Microsoft.AnalysisServices
{
    /// <summary>Where the data of non-leaf members shows.</summary>
    public enum MembersWithData
    {
        NonLeafDataVisible
    }
}
