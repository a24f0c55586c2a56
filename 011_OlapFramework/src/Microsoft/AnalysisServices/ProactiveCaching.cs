/*
 * Holds the proactive caching settings for a model component: four time intervals, an enabled
 * flag, an online mode, an aggregation storage mode and an optional notification source binding.
 * Owners swap one settings object for another through ChangeValue, which keeps the owner's
 * component container in step with both the settings object and its source binding. The Source
 * setter likewise routes through Binding.ChangeValue, with this object as the owner. CopyTo makes
 * a deep copy by cloning the source binding, and HasPollingQueryWithNoProcessingQuery inspects
 * which kind of binding the source is.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Xml.Serialization;
using System.Runtime.InteropServices;


namespace Microsoft.AnalysisServices
{
	/// <summary>
	/// Provides options for configuring proactive caching.</summary>
    [Designer("Microsoft.AnalysisServices.Design.ProactiveCachingDesigner, Microsoft.AnalysisServices.Design", typeof(IDesigner))]
    [TypeConverter("Microsoft.AnalysisServices.Design.ProactiveCachingTypeConverter, Microsoft.AnalysisServices.Design")]
    [Guid("7899B101-7D9A-4f07-8B91-754F592A27DF")]
    public sealed class ProactiveCaching : Component, ICloneable
	{
        /// <summary>
        /// The four intervals start from Defaults values; the enum and bool fields start at their
        /// zero values.
        /// </summary>
        TimeSpan forceRebuildInterval = Defaults.ProactiveCaching_ForceRebuildInterval;
        TimeSpan latency = Defaults.ProactiveCaching_Latency;
        TimeSpan silenceInterval = Defaults.ProactiveCaching_SilenceInterval;
        TimeSpan silenceOverrideInterval = Defaults.ProactiveCaching_SilenceOverrideInterval;
        ProactiveCachingAggregationStorage aggregationStorage;
		bool enabled;
		ProactiveCachingOnlineMode onlineMode;
        ProactiveCachingBinding source;

        /// <summary>
        /// Initializes a new instance of ProactiveCaching.</summary>
        public ProactiveCaching()
        {
        }

        /// <summary>
        /// Returns newValue on every path, so callers can assign the result directly; for example,
        /// if the owner's Container is null, nothing is removed or added.
        /// </summary>
        internal static ProactiveCaching ChangeValue(ModelComponent obj, ProactiveCaching oldValue, ProactiveCaching newValue)
		{
            // A reference comparison: passing the same instance leaves the container untouched.
            if (oldValue != newValue)
            {
                System.ComponentModel.IContainer container = obj.Container;

                if (container == null)
                    return newValue;
                
                if (oldValue != null)
                {
                    // The old source is removed before its owning settings object, and on the add
                    // path the new settings object is added before its source.
                    if (oldValue.source != null)
                        container.Remove(oldValue.source);

                    container.Remove(oldValue);
                }

                if (newValue != null)
                {
                    container.Add(newValue);

                    if (newValue.source != null)
                        container.Add(newValue.source);
                }
            }

			return newValue;
		}

		/// <summary>
		/// Copies the ProactiveCaching object.</summary>
		/// <returns> A deep copy of the ProactiveCaching object.</returns>
		public ProactiveCaching Clone()
		{
			return CopyTo(new ProactiveCaching());
		}

		/// <summary>
        /// Copies ProactiveCaching object.</summary>
        /// <param name="obj">ProactiveCaching object to which the values are copied.</param>
		/// <returns>Destination ProactiveCaching object.</returns>
        public ProactiveCaching CopyTo(ProactiveCaching obj)
		{
			// A null destination or copying onto itself is rejected before any field is written.
			if(obj == null)
			{
				throw new ArgumentNullException("obj");
			}

			if ( object.ReferenceEquals(obj,this) )
			{
				throw new System.InvalidOperationException(SR.Copy_DestinationIsSelf);
			}

			// Plain setters with no side effects, so the order of these assignments does not
			// matter.
			obj.SilenceInterval = this.SilenceInterval;
			obj.Latency = this.Latency;
			obj.SilenceOverrideInterval = this.SilenceOverrideInterval;
			obj.ForceRebuildInterval = this.ForceRebuildInterval;
			obj.Enabled = this.Enabled;
			obj.OnlineMode = this.OnlineMode;
			obj.AggregationStorage = this.AggregationStorage;

            // The source is cloned so the two objects never share a binding, and it is assigned
            // through Source so Binding.ChangeValue runs with obj as the owner.
            obj.Source = source == null ? null : (ProactiveCachingBinding)source.Clone();
			return obj;
		}

		Object ICloneable.Clone()
		{
			return CopyTo(new ProactiveCaching());
		}


        /// <summary>Specifies how aggregations are stored for proactive caching.</summary>
        [LocalizedDescription("PropertyDescription_ProactiveCaching_AggregationStorage")]
        [DefaultValue(ProactiveCachingAggregationStorage.Regular)]
		public ProactiveCachingAggregationStorage AggregationStorage
		{
			get
			{
				return this.aggregationStorage;
			}

			set
			{
				this.aggregationStorage = value;
			}
		}

        /// <summary>Specifies whether proactive caching is enabled.</summary>
        [RefreshProperties(RefreshProperties.All)]
        [DefaultValue(false)]
        [LocalizedDescription("PropertyDescription_ProactiveCaching_Enabled")]
		public bool Enabled
		{
			get
			{
				return this.enabled;
			}

			set
			{
				this.enabled = value;
			}
		}

        /// <summary>Specifies the interval after which the cache is rebuilt unconditionally.</summary>
        [RefreshProperties(RefreshProperties.All)]
        [LocalizedDescription("PropertyDescription_ProactiveCaching_ForceRebuildInterval")]
		public TimeSpan ForceRebuildInterval
		{
			get
			{
				return this.forceRebuildInterval;
			}

			set
			{
				this.forceRebuildInterval = value;
			}
		}

		// true if the source is a query binding, or an incremental processing notification has a query but no processing query
		internal bool HasPollingQueryWithNoProcessingQuery
		{
			get
			{
				// A query binding qualifies at once, without any further inspection.
				if (this.source is ProactiveCachingQueryBinding)
					return true;

				// This local named source hides the field; any other binding type, or a null
				// source, falls through to false.
				ProactiveCachingIncrementalProcessingBinding source = this.source as ProactiveCachingIncrementalProcessingBinding;

					if (source != null)
				{
					foreach(IncrementalProcessingNotification ipn in source.IncrementalProcessingNotifications)
					{
						// The first notification with a non-empty Query and a null or empty
						// ProcessingQuery returns true; for example, Query "q" with
						// ProcessingQuery "" qualifies, while an empty Query is skipped whatever
						// its ProcessingQuery holds.
						if (! String.IsNullOrEmpty(ipn.Query))
						{
							if (String.IsNullOrEmpty(ipn.ProcessingQuery))
								return true;
						}
					}
				}

				return false;
			}
		}

		/// <summary>Specifies the latency of proactive caching.</summary>
        [RefreshProperties(RefreshProperties.All)]
        [LocalizedDescription("PropertyDescription_ProactiveCaching_Latency")]
		public TimeSpan Latency
		{
			get
			{
				return this.latency;
			}

			set
			{
				this.latency = value;
			}
		}

        /// <summary>
        /// Specifies the online mode of proactive caching.</summary>
        [DefaultValue(ProactiveCachingOnlineMode.Immediate)]
        [LocalizedDescription("PropertyDescription_ProactiveCaching_OnlineMode")]
		public ProactiveCachingOnlineMode OnlineMode
		{
			get
			{
				return this.onlineMode;
			}

			set
			{
				this.onlineMode = value;
			}
		}

        /// <summary>Specifies the silence interval of proactive caching.</summary>
        [RefreshProperties(RefreshProperties.All)]
        [LocalizedDescription("PropertyDescription_ProactiveCaching_SilenceInterval")]
		public TimeSpan SilenceInterval
		{
			get
			{
				return this.silenceInterval;
			}

			set
			{
				this.silenceInterval = value;
			}
		}

        /// <summary>Specifies the interval after which the silence interval is overridden.</summary>
        [RefreshProperties(RefreshProperties.All)]
        [LocalizedDescription("PropertyDescription_ProactiveCaching_SilenceOverrideInterval")]
		public TimeSpan SilenceOverrideInterval
		{
			get
			{
				return this.silenceOverrideInterval;
			}

			set
			{
				this.silenceOverrideInterval = value;
			}
		}


        /// <summary>Configures the source of proactive cache notifications.</summary>
        [Browsable(false), XmlElement(IsNullable=false)]
        public ProactiveCachingBinding Source
        {
            get
            {
                return this.source;
            }

            set
            {
                // Passes the current field as the old value and stores whatever
                // Binding.ChangeValue returns.
                this.source = (ProactiveCachingBinding)Binding.ChangeValue(this, source, value);
            }
        }
	}
}
