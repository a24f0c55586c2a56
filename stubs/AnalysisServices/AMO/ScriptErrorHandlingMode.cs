// Stand-in for the AMO core (Microsoft.AnalysisServices): ScriptErrorHandlingMode, what the MDX script does on an error.
namespace Microsoft.AnalysisServices
{
    /// <summary>What the MDX script does on an error.</summary>
    public enum ScriptErrorHandlingMode
    {
        IgnoreAll
    }
}
