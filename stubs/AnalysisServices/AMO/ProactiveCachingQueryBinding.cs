// Stand-in for the AMO core (Microsoft.AnalysisServices): ProactiveCachingQueryBinding, proactive caching that polls queries.
namespace Microsoft.AnalysisServices
{
    using System;

    /// <summary>Proactive caching that learns of changes by polling queries at an interval.</summary>
    public sealed class ProactiveCachingQueryBinding : ProactiveCachingBinding
    {
        #region Fields
        private TimeSpan refreshInterval;
        #endregion

        /// <summary>Creates the binding.</summary>
        public ProactiveCachingQueryBinding()
        {
        }

        /// <summary>How often the queries are polled.</summary>
        public TimeSpan RefreshInterval
        {
            get { return refreshInterval; }
            set { refreshInterval = value; }
        }

        /// <summary>Makes a copy without an owner.</summary>
        public override Binding Clone()
        {
            ProactiveCachingQueryBinding copy = new ProactiveCachingQueryBinding();
            copy.refreshInterval = refreshInterval;
            return copy;
        }
    }
}
