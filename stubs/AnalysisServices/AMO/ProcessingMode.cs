// Stand-in for the AMO core (Microsoft.AnalysisServices): ProcessingMode, when an object becomes available during processing.
namespace Microsoft.AnalysisServices
{
    /// <summary>When an object becomes available during processing.</summary>
    public enum ProcessingMode
    {
        Regular
    }
}
