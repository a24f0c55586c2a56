// Stand-in for the AMO core (Microsoft.AnalysisServices): CredentialUse, what SSPI credentials are for.
namespace Microsoft.AnalysisServices
{
    /// <summary>What SSPI credentials are for.</summary>
    internal enum CredentialUse
    {
        Inbound = 1,
        Outbound = 2,
        Both = 3
    }
}
