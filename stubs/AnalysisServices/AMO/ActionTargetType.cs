// Stand-in for the AMO core (Microsoft.AnalysisServices): ActionTargetType, what an action applies to.
namespace Microsoft.AnalysisServices
{
    /// <summary>What an action applies to.</summary>
    public enum ActionTargetType
    {
        Cells,
        Set,
        None
    }
}
