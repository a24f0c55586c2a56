/*
 * Models a partition of a measure group: it keeps its settings in a body object, answers questions
 * about its place in the Server, Database, Cube and MeasureGroup chain, and checks its own
 * settings. Every stored property reads and writes through the private Body, which CreateBody
 * builds, so copying and cloning move the body fields one by one. Reference gathering, DependsOn
 * and validation resolve related objects (data source, data source view, remote data source,
 * aggregation design) by walking up the parent chain. Merge and the OrNull and OrException
 * accessors need the partition to be attached to a parent; detached, they return null or throw.
 */
namespace Microsoft.AnalysisServices
{
	using System;
	using System.ComponentModel;
	using System.Runtime.InteropServices;
	using System.Xml.Serialization;

	/// <summary>
	/// Partition class.
	/// </summary>
	[Guid("A5CB30FE-BEF3-4158-9DDC-2D218E8DEDB0")]
	[XmlRootAttribute(Namespace="http://schemas.microsoft.com/analysisservices/2003/engine")]
    public sealed class Partition : ProcessableMajorObject, IMajorObject, ICloneable
	{
		#region .ctors

		public Partition() : base()
		{}

		public Partition(String name) : base(name)
		{}

		public Partition(String name, String id) : base(name, id)
		{}

		#endregion

        #region ProcessableMajorObject implementation

        /// <summary>
        /// Only these six processing types are accepted; any other ProcessType value returns false.
        /// </summary>
        public override bool CanProcess(ProcessType processType)
        {
            return processType == ProcessType.ProcessDefault ||
                   processType == ProcessType.ProcessFull ||
                   processType == ProcessType.ProcessAdd ||
                   processType == ProcessType.ProcessIndexes ||
                   processType == ProcessType.ProcessData ||
                   processType == ProcessType.ProcessClear;
        }
        #endregion

        #region cloning

        /// <summary>
        /// Public deep copy into a fresh detached Partition; it goes through CopyTo(Partition),
        /// which forces the body to be copied even if it is not loaded.
        /// </summary>
        public Partition Clone()
		{
			Partition obj = new Partition();
			CopyTo(obj);
			return obj;
		}
	
		/// <summary>
		/// Override used by the base class; unlike the public Clone, the caller chooses whether an
		/// unloaded body is copied.
		/// </summary>
		protected internal override MajorObject Clone(bool forceBodyLoading)
		{
			MajorObject obj = new Partition();
			CopyTo(obj, forceBodyLoading);
			return obj;
		}

		/// <summary>
		/// Forces body copying by passing true, and returns the same destination so callers can
		/// chain the call.
		/// </summary>
		public Partition CopyTo(Partition obj)
		{
			CopyTo(obj, true);
			return obj;
		}

		/// <summary>
		/// Copies the base part first, then the partition's own settings. Reference-type settings
		/// are cloned, so later edits to the copy do not reach this partition.
		/// </summary>
		protected internal override void CopyTo(MajorObject destination, bool forceBodyLoading)
		{
			// A null destination is rejected before any copying, so a failed call leaves nothing
			// half-written.
			if (destination == null)
				throw new ArgumentNullException("destination");

			// Only a Partition is accepted; any other MajorObject fails with ArgumentException
			// before the base copy runs.
			Partition dest = destination as Partition;
			if (dest == null)
				throw new ArgumentException(SR.Copy_InvalidDestination, "destination");
			
			base.CopyTo(destination, forceBodyLoading);

			// When the body is not loaded and loading is not forced, only the base part is copied
			// and every partition setting on the destination keeps its current value.
			if (IsLoaded || forceBodyLoading)
			{
				// Each of these three properties is read once into a local, so the null check and
				// the Clone call below work on the same instance.
				ProactiveCaching proactiveCaching = ProactiveCaching;
				TabularBinding source = Source;
				DataSourceViewBinding aggregationInstanceSource = AggregationInstanceSource;

                dest.Source = source == null ? null : (TabularBinding)source.Clone();
				dest.ProcessingPriority = ProcessingPriority;
				dest.AggregationPrefix = AggregationPrefix;
				dest.StorageMode = StorageMode;
				dest.CurrentStorageMode = CurrentStorageMode;
				dest.ProcessingMode = this.ProcessingMode;
				dest.ErrorConfiguration = ErrorConfiguration == null ? null : ErrorConfiguration.Clone();
				dest.StorageLocation = StorageLocation;
				dest.RemoteDataSourceID = RemoteDataSourceID;
				dest.Slice = Slice;
				dest.ProactiveCaching = proactiveCaching == null ? null : proactiveCaching.Clone();
				dest.Type = Type;
				dest.EstimatedSize = EstimatedSize;
				dest.EstimatedRows = EstimatedRows;
				dest.AggregationDesignID = AggregationDesignID;

                // The aggregation instances are copied into the destination's own collection, not
                // shared by reference.
                AggregationInstances.CopyTo(dest.AggregationInstances);
                dest.AggregationInstanceSource = aggregationInstanceSource == null ? null : (DataSourceViewBinding)aggregationInstanceSource.Clone();
			}
		}

		#endregion

		#region reference propagation

		/// <summary>
		/// Public entry point: gathers every reference, including those reached through the base
		/// class, by passing outsideCubeOnly as false.
		/// </summary>
		public override System.Collections.Hashtable GetReferences(System.Collections.Hashtable references, bool forMajorChildrenAlso)
		{
			return GetReferences(references, forMajorChildrenAlso, false);
		}

		/// <summary>
		/// The Hashtable serves as a set: each referenced object is a key with a null value, so an
		/// object found twice is stored once.
		/// </summary>
		internal System.Collections.Hashtable GetReferences(System.Collections.Hashtable references, bool forMajorChildrenAlso, bool outsideCubeOnly)
		{
			Database serverDB = ParentDatabaseOrNull;	// used to protect from disappearing between calls to GetDataSource and GetDataSourceView
			// Passing false to the resolver is the same flag that the DataSource property below
			// sets to true, so lookups here and there can differ in how an unresolved binding is
			// handled.
			DataSource dataSource = BindingResolver.GetDataSource(serverDB, Source, false);
			DataSource remoteDataSource = RemoteDataSourceOrNull;
			DataSourceView dataSourceView = BindingResolver.GetDataSourceView(serverDB, Source, false);

			// With outsideCubeOnly, the base references and the aggregation design are skipped, so
			// only the data source, data source view and remote data source are added.
			if (outsideCubeOnly == false)
			{
                // get references from children
				references = base.GetReferences(references, forMajorChildrenAlso);

                AggregationDesign aggregationDesign = AggregationDesignOrNull;
                if (aggregationDesign != null)
                    references[aggregationDesign] = null;
			}
			else
			{
				// The base call would otherwise supply the table, so here a null argument needs a
				// new one.
				if (references == null)
					references = new System.Collections.Hashtable();
			}

			// add own references to the members collection. 
			if (dataSource != null)
				references[dataSource] = null;
			
			if (dataSourceView != null)
				references[dataSourceView] = null;

			if (remoteDataSource != null)
				references[remoteDataSource] = null;

			return references;
		}

		#endregion

		#region merge partitions

		/// <summary>
		/// Merges the given partitions into this one through the server. The server is reached by
		/// walking up four parents, so a detached partition or a disconnected server fails before
		/// any request is made.
		/// </summary>
		public void Merge(System.Collections.IEnumerable sources)
		{
			if (sources == null)
				throw new ArgumentNullException("sources");
			
			Server server = ParentServerOrNull;

			if (server == null || server.Connected == false)
				throw new InvalidOperationException(SR.InvalidOperation_NoConnectedParentServer);
			
			server.MergePartitions(sources, this);
		}

		#endregion

		#region internal stuff

		/// <summary>
		/// Builds the body that every stored property reads and writes through the Body accessor.
		/// </summary>
		void IMajorObject.CreateBody()
		{
            body = new PartitionBody(this);
        }

		/// <summary>
		/// Returns true for any ancestor, and otherwise only for a data source, data source view or
		/// aggregation design in the same database that this partition's settings point to.
		/// </summary>
		bool IMajorObject.DependsOn(IMajorObject obj)
		{
			if (obj == null)
				return false;

			if (Parent == obj || 
				ParentDatabaseOrNull == obj ||
				ParentServerOrNull == obj)
				return true;
			
			// An object from another database, or any object when this partition is detached and
			// obj has a parent database, cannot be a dependency, so the type checks below are
			// skipped.
			if (ParentDatabaseOrNull != obj.ParentDatabase)
				return false;

			Database serverDB = ParentDatabaseOrNull;	// used to protect from disappearing between calls to GetDataSource and GetDataSourceView

			if (obj is DataSource)
			{
				// A data source counts whether it is bound through Source or named by
				// RemoteDataSourceID.
				if (BindingResolver.GetDataSource(serverDB, Source, false) == obj)
					return true;
				
				if (RemoteDataSourceOrNull == obj)
					return true;
			}
			else if (obj is DataSourceView)
			{
				if (BindingResolver.GetDataSourceView(serverDB, Source, false) == obj)
					return true;
			}
			else if (obj is AggregationDesign)
			{
				if (AggregationDesignOrNull == obj)
					return true;
			}

			return false;
		}

		/// <summary>
		/// Writes the measure group's reference first, then this partition's ID. ParentOrException
		/// throws when the partition has no parent.
		/// </summary>
		void IMajorObject.WriteRef(System.Xml.XmlWriter writer)
		{
			((IMajorObject)ParentOrException).WriteRef(writer);
			writer.WriteElementString("PartitionID", ID);
		}
		#endregion

		#region ICloneable Members
		/// <summary>
		/// Explicit ICloneable form; it copies the body just as the public Clone does.
		/// </summary>
		Object System.ICloneable.Clone()
		{
			return CopyTo(new Partition());
		}
		#endregion

		#region validation
		/// <summary>
		/// Validate the instance.
		/// </summary>
		/// <returns>true - if validation succeeded; false, otherwise</returns>
		public override bool Validate(ValidationErrorCollection errors, bool includeDetailedErrors, ServerEdition serverEdition)
		{
			// If the base checks fail, no partition checks run and the result is false.
			if (!base.Validate(errors, includeDetailedErrors, serverEdition))
				return false;

            // Counting errors before and after lets the method report only the errors it added
            // itself, even when the collection already held some.
            int numberOfErrors = errors.Count;

            if (serverEdition != null && serverEdition != ServerEdition.Enterprise)
            {
                //Proactive Caching not supported on Standard Edition
                if (ProactiveCaching != null && ProactiveCaching.Enabled == true)
                    errors.Add(this, ValidationSR.ProactiveCaching_CanNotEnable);
                //RemoteDataSource are not supported on Standard Edition
                if (RemoteDataSourceID != null && RemoteDataSourceID != ".")
                    errors.Add(this, ValidationSR.Partition_RemotePartitionNotAllowed);
            }
            // test if AggregationDesignID is a valid reference
            if (AggregationDesignID != null && AggregationDesignOrNull == null)
                errors.Add(this, ValidationSR.ReferenceIsInvalid(SR.AggregationDesign, AggregationDesignID, "AggregationDesignID"));

			// True only when this override added no errors.
			return (numberOfErrors == errors.Count);
		}

		internal override void Validate(ValidationResultCollection results, ValidationOptions flags, ServerEdition serverEdition, 
			DismissedValidationRuleCollection dismissedRules, DismissedValidationResultCollection dismissedResults)
		{
			// validate inherited part
			base.Validate(results, flags, serverEdition, dismissedRules, dismissedResults);

			// All the partition rules below are warnings, so nothing more is checked unless
			// AddWarnings is set.
			if ((flags & ValidationOptions.AddWarnings) == 0)
				return;

            // -1 marks the count as not yet read; the first rule that needs it fills it in and the
            // second reuses it.
            int numberOfAggregations = -1;	// to avoid multiple counting of aggregations because of different rules

            if (dismissedRules == null || dismissedRules.Contains(ValidationRule.LargePartitionWithNoAggs) == false)
            {
                if (dismissedResults == null || dismissedResults.Contains(this, ValidationRule.LargePartitionWithNoAggs) == false)
                {
				    // Example: EstimatedRows = 600000, no aggregation instances, and a design with
				    // 0 aggregations (or no design) adds LargePartitionWithNoAggs. 499999 rows or
				    // any instance skips the rule and leaves the count at -1.
				    if (EstimatedRows	>= 500000
					    && AggregationInstances.Count == 0)
                    {
					    AggregationDesign aggDesign = AggregationDesignOrNull;

					    numberOfAggregations = aggDesign == null ? 0 : aggDesign.Aggregations.Count;
					
					    if (numberOfAggregations == 0)
						    results.Add(this, ValidationRule.LargePartitionWithNoAggs);
                    }
				}
			}
		
			if (dismissedRules == null || dismissedRules.Contains(ValidationRule.PartitionWithTooManyAggregations) == false)
			{
				if (dismissedResults == null || dismissedResults.Contains(this, ValidationRule.PartitionWithTooManyAggregations) == false)
				{
					// The count is still -1 when the first rule was dismissed or its row and
					// instance test failed.
					if (numberOfAggregations == -1)
					{
						AggregationDesign aggDesign = AggregationDesignOrNull;
						numberOfAggregations = aggDesign == null ? 0 : aggDesign.Aggregations.Count;
					}
					
					// Example: a design with 500 aggregations adds
					// PartitionWithTooManyAggregations; 499 does not. With no design the count is
					// 0.
					if (numberOfAggregations >= 500)
						results.Add(this, ValidationRule.PartitionWithTooManyAggregations);
				}
			}

			// Undefined means the ROLAP test has not been run yet, which happens when a Slice is
			// set or the partition is a writeback partition.
			TriStateBool hasRolapSettings = TriStateBool.Undefined;

            // A ROLAP-style partition without a Slice gets a warning; writeback partitions are
            // left out of this rule.
            if (String.IsNullOrEmpty(Slice))
            {
                if (Type != PartitionType.Writeback)
                {
                    hasRolapSettings = HasRolapSettings ? TriStateBool.True : TriStateBool.False;
                    if (hasRolapSettings == TriStateBool.True)
                        results.AddIfAllowed(this, ValidationRule.Partition_RolapWithNoSlice, dismissedRules, dismissedResults);
                }
            }

			if (RemoteDataSourceID != null)
			{
				switch (hasRolapSettings)
				{
					case TriStateBool.Undefined:
						hasRolapSettings = HasRolapSettings ? TriStateBool.True : TriStateBool.False;
						break;
					case TriStateBool.True:
						results.AddIfAllowed(this, ValidationRule.PartitionIsRemoteRolap, dismissedRules, dismissedResults);
						break;
				}
			}

			// Only an enabled caching setting, found on the partition, its measure group or its
			// cube, can trigger this warning.
			if (HasPollingQueryWithNoProcessingQuery)
				results.AddIfAllowed(this, ValidationRule.PartitionWithPollingQuery, dismissedRules, dismissedResults);
		}
		#endregion

		#region public and internal properties
		#region xmlla properties

		/// <summary>
		/// Null when no ID is set; otherwise the lookup goes through AggregationDesignOrException,
		/// which throws when the partition has no parent.
		/// </summary>
		[XmlIgnore]
		[Browsable(false)]
		public AggregationDesign AggregationDesign
		{
			get
			{
				if (AggregationDesignID == null)
					return null;
				
				return AggregationDesignOrException;
			}
		}

		[XmlElement(IsNullable = false)]
		[LocalizedCategory("PropertyCategory_Advanced")]
        [System.ComponentModel.ReadOnly(true)]
		[LocalizedDescription("PropertyDescription_Partition_AggregationDesignID")]
		public string AggregationDesignID
		{
			get 
			{
				return Body.aggregationDesignID;
			}
			set 
			{
				Body.aggregationDesignID = value;
			}
		}

		/// <summary>
		/// Uses the measure group's indexer with the stored ID; a missing parent throws.
		/// </summary>
		internal AggregationDesign AggregationDesignOrException
		{
			get
			{
				return ParentOrException.AggregationDesigns[AggregationDesignID];
			}
		}

		/// <summary>
		/// Uses Find instead of the indexer and returns null when detached. Validation relies on
		/// this to detect an ID that names no design.
		/// </summary>
		internal AggregationDesign AggregationDesignOrNull
		{
			get
			{
				MeasureGroup measureGroup = ParentOrNull;
				return measureGroup == null ? null : measureGroup.AggregationDesigns.Find(AggregationDesignID);
			}
		}

		[ XmlArrayItem("AggregationInstance", typeof(AggregationInstance)), XmlArray]
		[Browsable(false)]
		public AggregationInstanceCollection AggregationInstances
		{
			get 
			{
				return Body.aggregationInstances;
			}
		}

		[Browsable(false)]
		public DataSourceViewBinding AggregationInstanceSource
		{
			get 
			{
				return Body.aggregationInstanceSource;
			}
			set 
			{
				// The value that Binding.ChangeValue returns is stored, not the argument itself.
				Body.aggregationInstanceSource = (DataSourceViewBinding)Binding.ChangeValue(this, Body.aggregationInstanceSource, value);
			}
		}

		[XmlElement( IsNullable = false)]
		[LocalizedCategory("PropertyCategory_Advanced")]
		[LocalizedDescription("PropertyDescription_Partition_AggregationPrefix")]
		public string AggregationPrefix
		{
			get
			{
				return Body.aggregationPrefix;
			}
			set
			{
				// The value is stored after Utils.Trim, so a read may not return the exact string
				// that was set.
				Body.aggregationPrefix = Utils.Trim(value);
			}
		}

		/// <summary>
		/// Every stored property goes through this cast of the base body, so the body must be the
		/// PartitionBody built in CreateBody.
		/// </summary>
		private PartitionBody Body
		{
			get
			{
				return (PartitionBody)base.Body;
			}
		}

		[ReadOnly(true)]
		[LocalizedDescription("PropertyDescription_Partition_CurrentStorageMode")]
		public StorageMode CurrentStorageMode
		{
			get
			{
				return Body.currentStorageMode;
			}
			set
			{
				Body.currentStorageMode = value;
			}
		}
        
		/// <summary>
		/// Resolved on each read from Source within the parent database; it is not stored in the
		/// body.
		/// </summary>
		[XmlIgnore]
		[Browsable(false)]
		public DataSource DataSource
		{
			get
			{
				return BindingResolver.GetDataSource(ParentDatabaseOrNull, Source, true); 
			}
		}

		[XmlIgnore]
		[Browsable(false)]
		public DataSourceView DataSourceView
		{
			get
			{
				return BindingResolver.GetDataSourceView(ParentDatabaseOrNull, Source, true); 
			}
		}
		
		[XmlElement(IsNullable = false)]
		[DefaultValue(null)]
		[LocalizedCategory("PropertyCategory_Advanced")]
		[LocalizedDescription("PropertyDescription_Partition_ErrorConfiguration")]
		public ErrorConfiguration ErrorConfiguration
		{
			get 
			{
				return Body.errorConfiguration;
			}
			set 
			{
				// As with the bindings, the result of ErrorConfiguration.ChangeValue is what gets
				// stored.
				Body.errorConfiguration = ErrorConfiguration.ChangeValue(this, Body.errorConfiguration, value);
			}
		}
		
		[DefaultValue(0L)]
		[LocalizedCategory("PropertyCategory_Basic")]
		[LocalizedDescription("PropertyDescription_Partition_EstimatedRows")]
		public long EstimatedRows
		{
			get
			{
				return Body.estimatedRows;
			}
			set
			{
				Body.estimatedRows = value;
			}
		}

		[DefaultValue(0L)]
		[ReadOnly(true)]
		[LocalizedCategory("PropertyCategory_Basic")]
		[LocalizedDescription("PropertyDescription_Partition_EstimatedSize")]
		public long EstimatedSize
		{
			get
			{
				return Body.estimatedSize;
			}
			set
			{
				Body.estimatedSize = value;
			}
		}
		
		/// <summary>
		/// Reports the caching object's own answer only when the effective caching is enabled;
		/// otherwise false.
		/// </summary>
		private bool HasPollingQueryWithNoProcessingQuery
		{
			get
			{
				ProactiveCaching pc = ProactiveCachingDefinedOrInherited;

				if (pc != null && pc.Enabled == true)
					return pc.HasPollingQueryWithNoProcessingQuery;

				return false;
			}
		}

		/// <summary>
		/// True when StorageMode is Rolap, or when the effective caching is enabled with Immediate
		/// online mode; a disabled or absent caching gives false unless the mode is Rolap.
		/// </summary>
		private bool HasRolapSettings
		{
			get
			{
				if (this.StorageMode == StorageMode.Rolap)
					return true;

				ProactiveCaching pc = ProactiveCachingDefinedOrInherited;

				if (pc != null && pc.Enabled == true)
					return pc.OnlineMode == ProactiveCachingOnlineMode.Immediate;

				return false;
			}
		}

		Type IMajorObject.BaseType
		{
			get { return typeof(Partition); }
		}

		/// <summary>
		/// Reuses the object that the parent returns and sets its PartitionID, so the result is
		/// null whenever the partition has no parent or the parent has no reference.
		/// </summary>
		ObjectReference IMajorObject.ObjectReference
		{
			get
			{
				IMajorObject parent = Parent;
				if(parent != null)
				{
					ObjectReference r = parent.ObjectReference;
					if(r != null)
					{
						r.PartitionID = ID;
						return r;
					}
				}
				return null;
			}
		}

		Database IMajorObject.ParentDatabase
		{
			get { return ParentDatabaseOrNull; }
		}

		Server IMajorObject.ParentServer
		{
			get { return ParentServerOrNull; }
		}

		/// <summary>
		/// Example: parent path P and ID "p1" give P + "&lt;PartitionID&gt;p1&lt;/PartitionID&gt;";
		/// a detached partition gives just the PartitionID element.
		/// </summary>
		string IMajorObject.Path
		{
			get 
			{
				IMajorObject parent = Parent;
				string ret = (parent == null) ? string.Empty : parent.Path;
				return ret + "<PartitionID>" + ID + "</PartitionID>";
			}
		}

		[XmlIgnore]
		[Browsable(false)]
		public MeasureGroup Parent
		{
			get 
			{
				return ParentOrNull;
			}
		}

		[XmlIgnore]
		[Browsable(false)]
		public Cube ParentCube
		{
			get 
			{
				return ParentCubeOrNull;
			}
		}

		/// <summary>
		/// The levels are MeasureGroup then Cube; the exception names the first level that is
		/// missing.
		/// </summary>
		internal Cube ParentCubeOrException
		{
			get
			{
				IModelComponent parent = base.Parent;
				if (parent == null)
					throw Utils.CreateParentMissingException(this, typeof(MeasureGroup));
				
				parent = parent.Parent;
				if (parent == null)
					throw Utils.CreateParentMissingException(this, typeof(Cube));

				return (Cube)parent;
			}
		}

		/// <summary>
		/// Returns null only when the measure group is missing; the cube itself may also be null.
		/// </summary>
		internal Cube ParentCubeOrNull
		{
			get
			{
				IModelComponent parent = base.Parent;
				if (parent == null)
					return null;

				return (Cube)parent.Parent;
			}
		}

		[XmlIgnore]
		[Browsable(false)]
		public Database ParentDatabase
		{
			get 
			{
				return ParentDatabaseOrNull;
			}
		}

		/// <summary>
		/// Walks MeasureGroup, Cube and Database, throwing at the first null level with that
		/// level's type.
		/// </summary>
		internal Database ParentDatabaseOrException
		{
			get
			{
				IModelComponent parent = base.Parent;
				if (parent == null)
					throw Utils.CreateParentMissingException(this, typeof(MeasureGroup));
				
				parent = parent.Parent;
				if (parent == null)
					throw Utils.CreateParentMissingException(this, typeof(Cube));
				
				parent = parent.Parent;
				if (parent == null)
					throw Utils.CreateParentMissingException(this, typeof(Database));

				return (Database)parent;
			}
		}

		/// <summary>
		/// Same walk as above, but any missing level yields null.
		/// </summary>
		internal Database ParentDatabaseOrNull
		{
			get
			{
				IModelComponent parent = base.Parent;
				if (parent == null)
					return null;
				
				parent = parent.Parent;
				if (parent == null)
					return null;
				
				return (Database)parent.Parent;
			}
		}

		internal MeasureGroup ParentOrException
		{
			get
			{
				IModelComponent parent = base.Parent;
				if (parent == null)
					throw Utils.CreateParentMissingException(this, typeof(MeasureGroup));
				
				return (MeasureGroup)parent;
			}
		}

		internal MeasureGroup ParentOrNull
		{
			get
			{
				return (MeasureGroup)base.Parent;
			}
		}

		[XmlIgnore]
		[Browsable(false)]
		public Server ParentServer
		{
			get 
			{
				return ParentServerOrNull;
			}
		}

		/// <summary>
		/// Four levels up: MeasureGroup, Cube, Database, Server. Merge reaches the server through
		/// the null-returning form of this walk.
		/// </summary>
		internal Server ParentServerOrException
		{
			get
			{
				IModelComponent parent = base.Parent;
				if (parent == null)
					throw Utils.CreateParentMissingException(this, typeof(MeasureGroup));
				
				parent = parent.Parent;
				if (parent == null)
					throw Utils.CreateParentMissingException(this, typeof(Cube));
				
				parent = parent.Parent;
				if (parent == null)
					throw Utils.CreateParentMissingException(this, typeof(Database));
				
				parent = parent.Parent;
				if (parent == null)
					throw Utils.CreateParentMissingException(this, typeof(Server));

				return (Server)parent;
			}
		}

		internal Server ParentServerOrNull
		{
			get
			{
				IModelComponent parent = base.Parent;
				if (parent == null)
					return null;
				
				parent = parent.Parent;
				if (parent == null)
					return null;
				
				parent = parent.Parent;
				if (parent == null)
					return null;
				
				return (Server)parent.Parent;
			}
		}

        [XmlElement(IsNullable = false)]
		[MergableProperty(false)]
		[DefaultValue(null)]
		[LocalizedCategory("PropertyCategory_Storage")]
		[LocalizedDescription("PropertyDescription_Partition_ProactiveCaching")]
		[Editor("Microsoft.AnalysisServices.Design.ProactiveCachingTypeEditor, Microsoft.AnalysisServices.Design", typeof(System.Drawing.Design.UITypeEditor))]
		[TypeConverter("Microsoft.AnalysisServices.Design.ProactiveCachingTypeConverter, Microsoft.AnalysisServices.Design")]
		public ProactiveCaching ProactiveCaching
		{
			get 
			{
				return Body.proactiveCaching;
			}
			set 
			{
				Body.proactiveCaching = Microsoft.AnalysisServices.ProactiveCaching.ChangeValue(this, Body.proactiveCaching, value);
			}
		}

		/// <summary>
		/// Looks for caching in order: the partition's own, then the measure group's, then the
		/// cube's. The first non-null one wins, even if it is disabled.
		/// </summary>
		private ProactiveCaching ProactiveCachingDefinedOrInherited
		{
			get
			{
				ProactiveCaching proactiveCaching = ProactiveCaching;	

				if (proactiveCaching != null)
					return proactiveCaching;

				MeasureGroup parent = ParentOrNull;
				if (parent == null)
					return null;

				proactiveCaching = parent.ProactiveCaching;
				if (proactiveCaching != null)
					return proactiveCaching;

				Cube grandParent = parent.ParentOrNull;
				if (grandParent == null)
					return null;
		
				return grandParent.ProactiveCaching;
			}
		}

		[LocalizedCategory("PropertyCategory_Advanced")]
		[LocalizedDescription("PropertyDescription_Partition_ProcessingMode")]
		public ProcessingMode ProcessingMode
		{
			get
			{
				return Body.processingMode;
			}
			set
			{
                Body.processingMode = value;
			}
		}

		[DefaultValue(0)]
		[LocalizedCategory("PropertyCategory_Advanced")]
		[LocalizedDescription("PropertyDescription_Partition_ProcessingPriority")]
		public int ProcessingPriority
		{
			get
			{
				return Body.processingPriority;
			}
			set
			{
				Body.processingPriority = value;
			}
		}

        /// <summary>
        /// Null when no ID is set. Otherwise "." gives null, and any other ID is looked up with the
        /// database indexer, which throws when the partition is detached.
        /// </summary>
        [Browsable(false)]
        [XmlIgnore]
        public DataSource RemoteDataSource
        {
            get
            {
                return RemoteDataSourceID == null ? null : RemoteDataSourceOrExceptionOrNull;
            }
        }

		[XmlElement(IsNullable = false)]
        [ReadOnly(true)]
		[LocalizedCategory("PropertyCategory_Advanced")]
		[LocalizedDescription("PropertyDescription_Partition_RemoteDataSourceID")]
		public string RemoteDataSourceID
		{
			get 
			{
				return Body.remoteDataSourceID;
			}
			set 
			{
				Body.remoteDataSourceID = Utils.Trim(value);
			}
		}

		internal DataSource RemoteDataSourceOrExceptionOrNull
		{
			get
			{
                if (RemoteDataSourceID == ".")
                    return null;

                return ParentDatabaseOrException.DataSources[RemoteDataSourceID];
			}
		}

        /// <summary>
        /// The quiet form used by GetReferences and DependsOn: no ID, ".", or no parent database
        /// all give null, and the lookup uses Find instead of the indexer.
        /// </summary>
        internal DataSource RemoteDataSourceOrNull
        {
            get
            {
                string remoteDataSourceID = RemoteDataSourceID;

                if (remoteDataSourceID == null || (remoteDataSourceID == "."))
                    return null; // no remote datasource

                Database serverDB = ParentDatabaseOrNull;
                if (serverDB == null)
                    return null; // not attached to a server

                return serverDB.DataSources.Find(remoteDataSourceID);
            }
        }

        [XmlElement(IsNullable = false)]
        [ReadOnly(false)]
		[LocalizedCategory("PropertyCategory_Advanced")]
		[Editor("Microsoft.AnalysisServices.Design.MDXUITypeEditor, Microsoft.AnalysisServices.Design", typeof(System.Drawing.Design.UITypeEditor))]
		[LocalizedDescription("PropertyDescription_Partition_Slice")]
		public string Slice
		{
			get
			{
				return Body.slice;
			}
			set
			{
				Body.slice = Utils.Trim(value);
			}
		}

		[XmlElement(IsNullable = false)]
		[MergableProperty(false)]
		[LocalizedDescription("PropertyDescription_Partition_Source")]
		[Editor("Microsoft.AnalysisServices.Design.PartitionSourcePropertyTypeEditor, Microsoft.AnalysisServices.Design", typeof(System.Drawing.Design.UITypeEditor))]
		[TypeConverter("Microsoft.AnalysisServices.Design.PartitionSourceTypeConverter, Microsoft.AnalysisServices.Design")]
		public TabularBinding Source
		{
			get
			{
				return Body.source;
			}
			set
			{
				// The value that ChangeValue returns is stored, as with AggregationInstanceSource.
				Body.source = (TabularBinding)Binding.ChangeValue(this, Body.source, value);
			}
		}

		/// <summary>
		/// Null when the data source view cannot be resolved or has no schema; otherwise the table
		/// is picked from the schema by the Source binding.
		/// </summary>
		[XmlIgnore]
		[Browsable(false)]
		internal System.Data.DataTable SourceDataTable
		{
			get
			{
				DataSourceView dsView = DataSourceView;
				System.Data.DataSet dsViewSchema = (dsView == null) ? null : dsView.Schema;
				return (dsViewSchema == null) ? null : BindingResolver.GetDataTable(dsViewSchema.Tables, Source);
			}
		}

        [XmlElement(IsNullable = false)]
        [ReadOnly(false)]
        [LocalizedCategory("PropertyCategory_Configurable")]
        [LocalizedDescription("PropertyDescription_Partition_StorageLocation")]
        [Editor("Microsoft.AnalysisServices.Design.Partitions.PartitionStorageTypeEditor, Microsoft.AnalysisServices.Design", typeof(System.Drawing.Design.UITypeEditor))]
        [TypeConverter("Microsoft.AnalysisServices.Design.Partitions.PartitionStorageLocationTypeConverter, Microsoft.AnalysisServices.Design")]
		public string StorageLocation
		{
			// When the partition sits in a cube, a configuration entry keyed by cube ID, measure
			// group ID and partition ID is read, with the body value as its default.
			get
			{
				MeasureGroup measureGroup = ParentOrNull;
				if (measureGroup != null)
				{
					Cube cube = measureGroup.ParentOrNull;
					if (cube != null)
						return (string) GetConfigurationValue("PartitionStorageLocations", new string[] { cube.ID, measureGroup.ID, ID }, Body.storageLocation);
				}

				return Body.storageLocation;
			}
			set
			{	
				// The path is checked before trimming, so a value that fails the check changes
				// neither the configuration nor the body.
				Microsoft.AnalysisServices.Utils.CheckValidPath(value);

				string newStorageLocation = Utils.Trim(value);

				MeasureGroup measureGroup = ParentOrNull;
				if (measureGroup != null)
				{
					Cube cube = measureGroup.ParentOrNull;
					if (cube != null)
						SetConfigurationValue("PartitionStorageLocations", new string[] { cube.ID, measureGroup.ID, ID }, newStorageLocation);
				}

				// The body is updated even when the partition is detached, so the value survives
				// and is used as the default once it is attached.
				Body.storageLocation = newStorageLocation;
			}
		}

		[RefreshPropertiesAttribute(RefreshProperties.All)]
		[LocalizedCategory("PropertyCategory_Storage")]
		[LocalizedDescription("PropertyDescription_Partition_StorageMode")]
		public StorageMode StorageMode
		{
			get
			{
				return Body.storageMode;
			}
			set
			{
				Body.storageMode = value;
			}
		}
		
		[DefaultValue(0)]
		[ReadOnly(true)]
		[LocalizedCategory("PropertyCategory_Advanced")]
		[LocalizedDescription("PropertyDescription_Partition_Type")]
		public PartitionType Type
		{
			get
			{
				return Body.type;
			}
			set
			{
				Body.type = value;
			}
		}

		#endregion
		#endregion
	}
}
