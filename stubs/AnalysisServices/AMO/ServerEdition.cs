// Stand-in for the AMO core (Microsoft.AnalysisServices): ServerEdition, the edition of the server.
namespace Microsoft.AnalysisServices
{
    /// <summary>The edition of the server.</summary>
    public enum ServerEdition
    {
        Standard,
        Enterprise
    }
}
