// Stand-in for the AMO core (Microsoft.AnalysisServices): ProactiveCachingOnlineMode, when proactive caching brings an object online.
namespace Microsoft.AnalysisServices
{
    /// <summary>When proactive caching brings an object online.</summary>
    public enum ProactiveCachingOnlineMode
    {
        Immediate
    }
}
