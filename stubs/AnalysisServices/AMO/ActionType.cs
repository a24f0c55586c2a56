// Stand-in for the AMO core (Microsoft.AnalysisServices): ActionType, the kind of an action.
namespace Microsoft.AnalysisServices
{
    /// <summary>The kind of an action.</summary>
    public enum ActionType
    {
        Proprietary
    }
}
