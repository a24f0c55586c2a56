// Stand-in for the AMO core (Microsoft.AnalysisServices): ProactiveCachingObjectNotificationBinding, proactive caching notified by the tables.
namespace Microsoft.AnalysisServices
{
    /// <summary>Proactive caching that the server notifies when the tables change.</summary>
    public sealed class ProactiveCachingObjectNotificationBinding : ProactiveCachingBinding
    {
        /// <summary>Creates the binding.</summary>
        public ProactiveCachingObjectNotificationBinding()
        {
        }

        /// <summary>Makes a copy without an owner.</summary>
        public override Binding Clone()
        {
            return new ProactiveCachingObjectNotificationBinding();
        }
    }
}
