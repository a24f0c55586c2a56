// Stand-in for the AMO core (Microsoft.AnalysisServices): ProcessType, the ways the server processes an object.
namespace Microsoft.AnalysisServices
{
    /// <summary>The ways the server processes an object.</summary>
    public enum ProcessType
    {
        ProcessDefault,
        ProcessFull,
        ProcessData,
        ProcessIndexes,
        ProcessAdd,
        ProcessClear
    }
}
