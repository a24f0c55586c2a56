// Stand-in for the AMO core (Microsoft.AnalysisServices): ReadAccess, the read permission of a role.
namespace Microsoft.AnalysisServices
{
    /// <summary>The read permission of a role.</summary>
    public enum ReadAccess
    {
        None,
        Allowed
    }
}
