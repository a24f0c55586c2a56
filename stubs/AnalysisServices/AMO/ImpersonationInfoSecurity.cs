// Stand-in for the AMO core (Microsoft.AnalysisServices): ImpersonationInfoSecurity, whether the password of an impersonation was kept.
namespace Microsoft.AnalysisServices
{
    /// <summary>Whether the password of an impersonation was kept.</summary>
    public enum ImpersonationInfoSecurity
    {
        Unchanged
    }
}
