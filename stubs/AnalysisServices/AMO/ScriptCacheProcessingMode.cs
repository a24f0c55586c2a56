// Stand-in for the AMO core (Microsoft.AnalysisServices): ScriptCacheProcessingMode, when the MDX script cache is built.
namespace Microsoft.AnalysisServices
{
    /// <summary>When the MDX script cache is built.</summary>
    public enum ScriptCacheProcessingMode
    {
        Regular
    }
}
