// Stand-in for the AMO core (Microsoft.AnalysisServices): WriteAccess, the write permission of a role.
namespace Microsoft.AnalysisServices
{
    /// <summary>The write permission of a role.</summary>
    public enum WriteAccess
    {
        None,
        Allowed
    }
}
