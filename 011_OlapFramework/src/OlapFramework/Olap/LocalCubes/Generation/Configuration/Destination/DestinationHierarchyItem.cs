/*
 * Builds an Analysis Services hierarchy from a source hierarchy. Create adds it to the parent
 * destination dimension's Dimension, copies the source settings, and then creates each selected
 * DestinationLevelItem. Each level adds itself to this object's Hierarchy, so Create must set the
 * hierarchy before its levels run. Levels and members are held in lazily built collections: when
 * AutoCreateItems is set they are filled from the source hierarchy, otherwise they start empty. A
 * slice can be defined either by a DateRangeSliceConfiguration or by selected members, and the
 * HasSliceDefined and SliceConfig setters clear the member selection when they switch between the
 * two.
 */
using System;

using OlapFramework.Olap.LocalCubes.Generation.Configuration.Destination.Interfaces;
using OlapFramework.Olap.LocalCubes.Generation.Configuration.Source;
using OlapFramework.Olap.LocalCubes.Generation.Configuration.Attributes;

using Microsoft.AnalysisServices;
using OlapFramework.Olap.LocalCubes.Generation.Validation;

namespace OlapFramework.Olap.LocalCubes.Generation.Configuration.Destination
{
	[XmlTagName("DestinationHierarchy")]
    [Serializable]
    public class DestinationHierarchyItem : DestinationObjectBase, IValidatable, IDisposable, IDateRangeHierarchy, IDimensionHierarchy
    {
        /// <summary>
        /// Backing flag for HasSliceDefined; it is only changed through that setter, which also
        /// clears the slice state.
        /// </summary>
        private bool _HasSliceDefined;
        /// <summary>
        /// Set only by Create and not serialized, so it stays null after deserialization until
        /// Create runs again.
        /// </summary>
        [NonSerialized] private Hierarchy _Hierarchy; 
        private DestinationObjectsCollection<DestinationLevelItem> _Items;
        private DestinationObjectsCollection<DestinationMemberItem> _Members;
        private DateRangeSliceConfiguration _SliceConfig;
        private SourceHierarchyItem _Source;
        private bool _IsValid;
        /// <summary>
        /// Decides whether the Items and Members getters fill themselves from the source on first
        /// access or start out as empty collections.
        /// </summary>
        private bool _AutoCreateItems;
        #region Constructors and destructor

        public DestinationHierarchyItem()
        {
        }
        
        /// <summary>
        /// Создает объект назначения для иерархии измерения с указанным источником.
        /// </summary>
        /// <param name="aSource">Источник для создания объекта назначения.</param>
        public DestinationHierarchyItem(SourceHierarchyItem aSource)
        {
            // The link runs both ways, so the source can reach this destination through its
            // Destination property.
            this._Source = aSource;
            this._Source.Destination = this;
        }

        #endregion

        /// <summary>
        /// Walks the member tree depth-first through each member's Items and clears Selected on
        /// every member. A null collection ends that branch.
        /// </summary>
        private static void ResetSliceFlagForAll(DestinationObjectsCollection<DestinationMemberItem> aMembers)
        {
            if (aMembers != null)
            {
                foreach (DestinationMemberItem aMember in aMembers)
                {
                    aMember.Selected = false;
                    ResetSliceFlagForAll(aMember.Items);
                }
            }
        }

        [XmlSave]
        [XmlPropertySource]
        protected override StructureObjectBase Source
        {
            get { return SourceHierarchy; }
        }

        /// <summary>
        /// A hierarchy is also saved when it is not selected but carries a slice, so a slice-only
        /// hierarchy still keeps its filter.
        /// </summary>
        protected override bool ShouldSave
        {
            get
            {
                if (Selected) 
                    return true;            
                return HasSliceDefined;
            }
        }

        /// <summary>
        /// Same test as ShouldSave, for callers inside the assembly.
        /// </summary>
        internal bool ShouldBeSave()
        {
            if (Selected) 
                return true;
            return HasSliceDefined;
        }

        #region Methods 

        public CreationResult Create()
        {
            HierarchyCollection aHierarchies = ParentDimension.Dimension.Hierarchies;
            String aName = SourceHierarchy.Hierarchy.Hierarchy.Name;
            // Name and ID are taken from the source, so the new hierarchy keeps the identity it
            // has in the source cube.
            _Hierarchy = aHierarchies.Add(aName, SourceHierarchy.Hierarchy.Hierarchy.ID);
            _Hierarchy.AllMemberName = SourceHierarchy.Hierarchy.Hierarchy.AllMemberName;
            _Hierarchy.AllowDuplicateNames = SourceHierarchy.Hierarchy.Hierarchy.AllowDuplicateNames;
            _Hierarchy.DisplayFolder = SourceHierarchy.Hierarchy.Hierarchy.DisplayFolder;
            _Hierarchy.Description = SourceHierarchy.Hierarchy.Hierarchy.Description;
            _Hierarchy.MemberKeysUnique = SourceHierarchy.Hierarchy.Hierarchy.MemberKeysUnique;
            _Hierarchy.MemberNamesUnique = SourceHierarchy.Hierarchy.Hierarchy.MemberNamesUnique;
            // With no configured levels, every level of the source hierarchy is added and
            // selected. For example, a source with three levels gives three selected items, and
            // all three are created below. _Items is assigned directly, so AutoCreateItems is not
            // consulted here.
            if (this._Items == null || this._Items.Count == 0)
            {
                this._Items = new DestinationObjectsCollection<DestinationLevelItem>(this);
                foreach (Level aLevel in SourceHierarchy.Hierarchy.Hierarchy.Levels)
                {
                    this._Items.Add(new DestinationLevelItem(new SourceLevelItem(aLevel)) {Selected = true});
                }
            }
            // This runs after _Hierarchy is set because DestinationLevelItem.Create adds its level
            // to the parent's Hierarchy.Levels. Levels that are not selected are skipped, and the
            // result is always success.
            foreach (DestinationLevelItem aItem in this._Items)
            {
                if (aItem.Selected)
                    aItem.Create();
            }
            return CreationResult.CreationSuccessedResult;
        }

        /// <summary>
        /// Replaces any existing level collection with the destinations of the source levels, after
        /// making sure the source has fetched them. ChildAddedRaise is called once for each added
        /// level.
        /// </summary>
        public void ItemsCreate()
        {
            SourceHierarchy.ItemsFetchEnsure();
            _Items = new DestinationObjectsCollection<DestinationLevelItem>(this);
            foreach (SourceLevelItem item in SourceHierarchy.Items)
            {
                _Items.Add(item.Destination);
                ChildAddedRaise(item.Destination);
            }
        }

        /// <summary>
        /// Rebuilds the member collection from the source members in the same way as ItemsCreate,
        /// then marks the collection as docsOnline.
        /// </summary>
        public void MembersFetch()
        {
            SourceHierarchy.MembersFetch();
            _Members = new DestinationObjectsCollection<DestinationMemberItem>(this);
            foreach (SourceMemberItem item in SourceHierarchy.Members)
            {
                _Members.Add(item.Destination);
                ChildAddedRaise(item.Destination);
            }
            _Members.SetState(DestinationObjectsCollectionState.docsOnline);
        }

        #endregion

        #region Variables and properties 

        public bool AutoCreateItems
        {
            get { return _AutoCreateItems; }
            set { _AutoCreateItems = value; }
        }

        public override String Caption
        {
            get { return this.Name; }
        }

        [XmlSave]
        public bool HasSliceDefined
        {
            get { return this._HasSliceDefined; }
            set
            {
                // The setter acts only on a real change. Setting it to true changes nothing else,
                // while setting it to false clears every member's Selected flag and drops the
                // SliceConfig.
                if (this._HasSliceDefined != value)
                {
                    if (!(this._HasSliceDefined = value))
                    {
                        // Reading Members here can trigger MembersFetch when AutoCreateItems is
                        // set and members were never loaded.
                        ResetSliceFlagForAll(this.Members);
                        this._SliceConfig = null;
                    }
                }
            }
        }

        public Hierarchy Hierarchy
        {
            get { return this._Hierarchy; }
        }

        [XmlSave]
		public DestinationObjectsCollection<DestinationLevelItem> Items
		{
            get
            {
                // The collection is created on first read and then cached, so later changes to
                // AutoCreateItems have no effect once it exists.
                if (_Items == null)
                {
                    if (AutoCreateItems)
                    {
                        ItemsCreate();
                        return _Items;
                    }
                    else
                    {
                        return _Items = new DestinationObjectsCollection<DestinationLevelItem>(this);
                    }
                }
                else
                {
                    return this._Items;
                }
            }
		}

        [XmlSave]
        public DestinationObjectsCollection<DestinationMemberItem> Members
        {
            get
            {
                // Lazy in the same way as Items. With AutoCreateItems set, the first read loads
                // members from the source, which can be costly.
                if (_Members == null)
                {
                    if (AutoCreateItems)
                    {
                        MembersFetch();
                        return this._Members;
                    }
                    else
                    {
                        return this._Members = new DestinationObjectsCollection<DestinationMemberItem>(this);
                    }
                }
                else
                {
                    return this._Members;
                }
            }
        }

        public override String Name
        {
            // Reading SourceHierarchy creates a blank source when none is set, so Name then comes
            // from that blank source.
            get { return this.SourceHierarchy != null ? this.SourceHierarchy.HierarchyName : string.Empty; }
        }

        public DestinationDimensionItem ParentDimension
        {
            get { return (DestinationDimensionItem) this.Parent; }
        }

        [XmlSave]
        public DateRangeSliceConfiguration SliceConfig
        {
            get { return this._SliceConfig; }
            set
            {
                // A non-null config marks the slice as defined and clears the member selection, so
                // a date-range slice replaces a member-based one. Assigning null only clears the
                // field and leaves HasSliceDefined as it was.
                this._SliceConfig = value;
                DateRangeSliceConfiguration s;
                s = this._SliceConfig;
                if (s != null)
                {
                    this.HasSliceDefined = true;
                    ResetSliceFlagForAll(this.Members);
                }
            }
        }

        public SourceHierarchyItem SourceHierarchy
        {
            get
            {
                SourceHierarchyItem f;
                // When no source is set, a blank SourceHierarchyItem linked back to this object is
                // created and cached.
                if ((f = this._Source) == null)
                {
                    return this._Source = new SourceHierarchyItem() {Destination = this};
                }
                return f;
            }
        }

        #endregion

        #region Implementation of IValidatable

        void IValidatable.Validate(ValidationArgs aArgs)
        {
            // Each level is validated first. This method itself always reports success and marks
            // the hierarchy valid.
            foreach (DestinationLevelItem item in this.Items)
                ((IValidatable) item).Validate(aArgs);
            aArgs.Report.ItemAdd(String.Format("Hierarchy {0} validated successfully.", this.Caption));
            this._IsValid = true;
        }

        bool IValidatable.IsValid()
        {
            return this._IsValid;
        }

        #endregion

        #region Implementation of IDisposable

        void IDisposable.Dispose()
        {
            // Unlinks the source from this destination.
            this._Source.Destination = null;
        }

        #endregion

        #region Implementation of IDateRangeHierarchy

        String IDateRangeHierarchy.ID
        {
            // For example, a dimension named Time and a hierarchy named Calendar give
            // "[Time].[Calendar]".
            get { return String.Format("[{0}].[{1}]", this.ParentDimension.Name, this.Name); }
        }

        bool IDateRangeHierarchy.IsDateRange
        {
            get
            {
                // True when at least one of the day, month, week or year key level names is set on
                // the source.
                return !String.IsNullOrEmpty(this._Source.KeyRangeLevelDay)
                       || !String.IsNullOrEmpty(this._Source.KeyRangeLevelMonth)
                       || !String.IsNullOrEmpty(this._Source.KeyRangeLevelWeek)
                       || !String.IsNullOrEmpty(this._Source.KeyRangeLevelYear);
            }
        }

        String IDateRangeHierarchy.KeyRangeLevelDay
        {
            get { return this._Source.KeyRangeLevelDay; }
        }

        String IDateRangeHierarchy.KeyRangeLevelMonth
        {
            get { return this._Source.KeyRangeLevelMonth; }
        }

        String IDateRangeHierarchy.KeyRangeLevelYear
        {
            get { return this._Source.KeyRangeLevelYear; }
        }

        String IDateRangeHierarchy.KeyRangeLevelWeek
        {
            get { return this._Source.KeyRangeLevelWeek; }
        }

        String IDateRangeHierarchy.KeyRangeLevelQuarter
        {
            get { return this._Source.KeyRangeLevelQuarter; }
        }

    	#endregion
    }
}
