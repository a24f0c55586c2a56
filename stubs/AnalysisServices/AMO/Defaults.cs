// Stand-in for the AMO core (Microsoft.AnalysisServices): Defaults, the default values of the AMO properties.
namespace Microsoft.AnalysisServices
{
    using System;

    /// <summary>The default values of the AMO properties.</summary>
    internal static class Defaults
    {
        /// <summary>Time after which a proactive-cached object is rebuilt anyway: none.</summary>
        internal static readonly TimeSpan ProactiveCaching_ForceRebuildInterval = TimeSpan.FromSeconds(-1);
        /// <summary>How long an outdated cache may be used: none.</summary>
        internal static readonly TimeSpan ProactiveCaching_Latency = TimeSpan.FromSeconds(-1);
        /// <summary>The quiet time before the cache is rebuilt: ten seconds.</summary>
        internal static readonly TimeSpan ProactiveCaching_SilenceInterval = TimeSpan.FromSeconds(10);
        /// <summary>The time after which the cache is rebuilt without quiet: ten minutes.</summary>
        internal static readonly TimeSpan ProactiveCaching_SilenceOverrideInterval = TimeSpan.FromMinutes(10);
        /// <summary>How often the incremental-processing queries are polled: none.</summary>
        internal static readonly TimeSpan ProactiveCachingIncrementalProcessingBinding_RefreshInterval = TimeSpan.FromSeconds(-1);
    }
}
