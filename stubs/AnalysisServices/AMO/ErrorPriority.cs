// Stand-in for the AMO core (Microsoft.AnalysisServices): ErrorPriority, how the processing error configuration weighs a key error.
namespace Microsoft.AnalysisServices
{
    /// <summary>How the processing error configuration weighs a key error.</summary>
    public enum ErrorPriority
    {
        High
    }
}
