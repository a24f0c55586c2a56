// Stand-in for the AMO core (Microsoft.AnalysisServices): AnalysisState, the processing state of an object on the server.
namespace Microsoft.AnalysisServices
{
    /// <summary>The processing state of an object on the server.</summary>
    public enum AnalysisState
    {
        Processed,
        PartiallyProcessed,
        Unprocessed
    }
}
