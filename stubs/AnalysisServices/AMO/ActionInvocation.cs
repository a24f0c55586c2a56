// Stand-in for the AMO core (Microsoft.AnalysisServices): ActionInvocation, how an action is started.
namespace Microsoft.AnalysisServices
{
    /// <summary>How an action is started.</summary>
    public enum ActionInvocation
    {
        Interactive
    }
}
