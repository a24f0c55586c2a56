// Stand-in for the AMO core (Microsoft.AnalysisServices): MiningStructureCacheMode, what a mining structure keeps after processing.
namespace Microsoft.AnalysisServices
{
    /// <summary>What a mining structure keeps after processing.</summary>
    public enum MiningStructureCacheMode
    {
        KeepTrainingCases
    }
}
