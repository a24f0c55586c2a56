using System;
using System.ComponentModel;
using System.Xml.Serialization;
using System.Runtime.InteropServices;

namespace Microsoft.AnalysisServices
{
	/// <summary>Represents a base class for proactive caching notification sources:
    /// ProactiveCachingIncrementalProcessingBinding, ProactiveCachingObjectNotificationBinding, and ProactiveCachingQueryBinding.
    /// </summary>
    [XmlInclude(typeof(ProactiveCachingIncrementalProcessingBinding)),
    XmlInclude(typeof(ProactiveCachingObjectNotificationBinding)),
    XmlInclude(typeof(ProactiveCachingQueryBinding)),
    Guid("11DDA4D7-1862-4FA5-9246-46B20DB4BDC2")]
    public abstract class ProactiveCachingBinding : Binding
	{
	}

    /// <summary>Configures incremental processing notifications as the source of proactive caching.</summary>
    [Guid("DA982292-8FD9-4F41-92D9-C1B2F024F060")]
    public sealed class ProactiveCachingIncrementalProcessingBinding : ProactiveCachingBinding
	{
        /// <summary>
        /// Created along with the object, so the collection is never null and CopyTo can fill the
        /// destination's own instance.
        /// </summary>
        IncrementalProcessingNotificationCollection incrementalProcessingNotifications = new IncrementalProcessingNotificationCollection();
		/// <summary>
		/// Starts from Defaults until set.
		/// </summary>
		TimeSpan refreshInterval = Defaults.ProactiveCachingIncrementalProcessingBinding_RefreshInterval;

        /// <summary>Initializes a new instance of ProactiveCachingIncrementalProcessingBinding.</summary>
		public ProactiveCachingIncrementalProcessingBinding()
		{
		}

		/// <summary>
		/// Copies the ProactiveCachingIncrementalProcessingBinding object.</summary>
		/// <returns>A deep copy of the ProactiveCachingIncrementalProcessingBinding object.</returns>
        public override Binding Clone()
		{
			// Returns the base type Binding, so callers such as ProactiveCaching.CopyTo must cast
			// the result.
			return CopyTo(new ProactiveCachingIncrementalProcessingBinding());
		}

		/// <summary>
        /// Copies ProactiveCachingIncrementalProcessingBinding object.</summary>
        /// <param name="obj">ProactiveCachingIncrementalProcessingBinding object to which the values are copied.</param>
		/// <returns>Destination ProactiveCachingIncrementalProcessingBinding object.</returns>
        public ProactiveCachingIncrementalProcessingBinding CopyTo(ProactiveCachingIncrementalProcessingBinding obj)
        {
			// Base state is copied first, then the refresh interval, then the notifications into
			// obj's existing collection.
			base.CopyTo(obj);

			obj.RefreshInterval = RefreshInterval;
			
            // Notifications are copied into the destination's collection, so the copy does not
            // share the collection object.
            IncrementalProcessingNotifications.CopyTo(obj.IncrementalProcessingNotifications);
			return obj;
		}

        /// <summary>
        /// Specifies objects that should be incrementally processed to refresh proactive cache contents.
        /// </summary>
        [XmlArray, XmlArrayItem(typeof(IncrementalProcessingNotification))]
        public IncrementalProcessingNotificationCollection IncrementalProcessingNotifications
        {
			get
			{
				return this.incrementalProcessingNotifications;
			}
		}

        /// <summary>
        /// Specifies the refresh interval of the incremental processing notifications.</summary>
        [RefreshProperties(RefreshProperties.All)]
        public TimeSpan RefreshInterval
		{
			get
			{
				return this.refreshInterval;
			}

			set
			{
				this.refreshInterval = value;
			}
		}
	}
}
