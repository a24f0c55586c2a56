// Stand-in for the AMO core (Microsoft.AnalysisServices): TriStateBool, true, false or not set.
namespace Microsoft.AnalysisServices
{
    /// <summary>True, false or not set.</summary>
    public enum TriStateBool
    {
        False,
        True,
        Undefined
    }
}
