// Stand-in for the AMO core (Microsoft.AnalysisServices): ImpersonationMode, how the server connects to a data source.
namespace Microsoft.AnalysisServices
{
    /// <summary>How the server connects to a data source.</summary>
    public enum ImpersonationMode
    {
        Default,
        ImpersonateAccount
    }
}
