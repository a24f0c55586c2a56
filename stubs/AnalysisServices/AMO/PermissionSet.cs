// Stand-in for the AMO core (Microsoft.AnalysisServices): PermissionSet, what the code of a CLR assembly may do on the server.
namespace Microsoft.AnalysisServices
{
    /// <summary>What the code of a CLR assembly may do on the server.</summary>
    public enum PermissionSet
    {
        Safe = 1
    }
}
