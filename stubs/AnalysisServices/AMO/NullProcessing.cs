// Stand-in for the AMO core (Microsoft.AnalysisServices): NullProcessing, what processing does with a null value.
namespace Microsoft.AnalysisServices
{
    /// <summary>What processing does with a null value.</summary>
    public enum NullProcessing
    {
        Automatic,
        Error,
        UnknownMember
    }
}
