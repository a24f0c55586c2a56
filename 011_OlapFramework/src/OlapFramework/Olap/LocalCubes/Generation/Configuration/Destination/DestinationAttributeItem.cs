/*
 * Wraps a source attribute as a destination node that, when Create runs, adds a matching
 * DimensionAttribute to the dimension being built and copies the source attribute's settings into
 * it. Each copied column is rebound to the source cube through a CubeAttributeBinding. Member
 * items are pulled lazily from the source attribute. Selection and slice state (Selected,
 * HasSliceDefined, SliceConfig) decide whether the item is persisted. The parent must be a
 * DestinationDimensionItem whose own parent is a DestinationCubeItem. Create needs that
 * dimension's Dimension and CubeDimension to exist, and the sibling attribute items to be in place
 * before relationships are copied.
 */
namespace OlapFramework.Olap.LocalCubes.Generation.Configuration.Destination {
    using System;
    using System.Data.OleDb;
    using OlapFramework;
    using OlapFramework.Olap.LocalCubes.Generation.Configuration;
    using OlapFramework.Olap.LocalCubes.Generation.Configuration.Source;
    using OlapFramework.Olap.LocalCubes.Generation.Validation;
    using Microsoft.AnalysisServices;
    using OlapFramework.Olap.LocalCubes.Generation.Configuration.Attributes;
    using System.Xml.Serialization;
    using OlapFramework.Olap.LocalCubes.Generation.Configuration.Destination.Interfaces;
    [Serializable]
    [XmlTagName("DestinationAttribute")]
    public class DestinationAttributeItem : DestinationObjectBase, IValidatable, IDisposable, IDateRangeHierarchy, IDimensionHierarchy {
        /// <summary>
        /// Marked NonSerialized, so it is not kept by serialization; it stays null until Create
        /// assigns it.
        /// </summary>
        [NonSerialized]
        private DimensionAttribute _DimensionAttribute;
        private bool _HasSliceDefined = false;
        /// <summary>
        /// Members and Slice are separate collections, and both are created lazily by their
        /// getters.
        /// </summary>
        private DestinationObjectsCollection<DestinationMemberItem> _Members;
        private DestinationObjectsCollection<DestinationMemberItem> _Slice;
        private DateRangeSliceConfiguration _SliceConfig;
        private SourceAttributeItem _SourceAttribute;
        private bool _IsValid;
        private bool _AutoCreateItems;
        public DestinationAttributeItem() : 
                base() {
        }
        
        /// <summary>
        /// Links source and destination both ways; a null aSource throws a NullReferenceException
        /// on the next line.
        /// </summary>
        public DestinationAttributeItem(SourceAttributeItem aSource) : 
                base() {
            this._SourceAttribute = aSource;
            this._SourceAttribute.Destination = this;
        }
        
        /// <summary>
        /// Depth-first and recursive, clearing Selected on each member and on all of its nested
        /// Items; a null collection at any level just returns.
        /// </summary>
        private void ClearSelection(DestinationObjectsCollection<DestinationMemberItem> items) {
            if ((items == null)) {
                return;
            }
            foreach (DestinationMemberItem member  in items) {
                member.Selected = false;
                this.ClearSelection(member.Items);
            }
        }
        
        [XmlSave()]
        [XmlPropertySource()]
        protected override StructureObjectBase Source {
            get {
                return this.SourceAttribute;
            }
        }
        
        protected override bool ShouldSave {
            get {
                return this.NeedsSave();
            }
        }
        
        /// <summary>
        /// An attribute that is not selected is still saved if it has a slice, so slice settings
        /// survive a save and reload.
        /// </summary>
        internal bool NeedsSave() {
            if (this.Selected) {
                return true;
            }
            return this.HasSliceDefined;
        }
        
        /// <summary>
        /// Adds the attribute with the same name and ID as the source attribute; the lookup into
        /// the cube dimension at the end of this method depends on that shared ID.
        /// </summary>
        public CreationResult Create() {
            this._DimensionAttribute = this.ParentDimension.Dimension.Attributes.Add(this.SourceAttribute.Attribute.Attribute.Name, this.SourceAttribute.Attribute.Attribute.ID);
            int i = 0;
            // The ordinal i goes into each binding, so destination key column i reads source key
            // column i; a two-column composite key gives bindings with ordinals 0 and 1.
            for (; (i < this.SourceAttribute.Attribute.Attribute.KeyColumns.Count); i++) {
                DataItem originalDataItem = this.SourceAttribute.Attribute.Attribute.KeyColumns[i];
                this._DimensionAttribute.KeyColumns.Add(new DataItem(new CubeAttributeBinding(this.ParentCube.SourceCube.Cube.ID, this.ParentDimension.SourceDimension.Dimension.ID, this.SourceAttribute.Attribute.Attribute.ID, AttributeBindingType.Key, i), originalDataItem.DataType, originalDataItem.DataSize));
            }
            if ((this.SourceAttribute.Attribute.Attribute.NameColumn != null)) {
                this._DimensionAttribute.NameColumn = new DataItem(new CubeAttributeBinding(this.ParentCube.SourceCube.Cube.ID, this.ParentDimension.SourceDimension.Dimension.ID, this.SourceAttribute.Attribute.Attribute.ID, AttributeBindingType.Name), this.SourceAttribute.Attribute.Attribute.NameColumn.DataType, this.SourceAttribute.Attribute.Attribute.NameColumn.DataSize);
            }
            // A value column of type Binary, LongVarBinary or VarBinary is not copied, so the new
            // attribute gets no ValueColumn in that case.
            if (((this.SourceAttribute.Attribute.Attribute.ValueColumn != null) 
                        && (((this.SourceAttribute.Attribute.Attribute.ValueColumn.DataType != OleDbType.Binary) 
                        && (this.SourceAttribute.Attribute.Attribute.ValueColumn.DataType != OleDbType.LongVarBinary)) 
                        && (this.SourceAttribute.Attribute.Attribute.ValueColumn.DataType != OleDbType.VarBinary)))) {
                this._DimensionAttribute.ValueColumn = new DataItem(new CubeAttributeBinding(this.ParentCube.SourceCube.Cube.ID, this.ParentDimension.SourceDimension.Dimension.ID, this.SourceAttribute.Attribute.Attribute.ID, AttributeBindingType.Value), this.SourceAttribute.Attribute.Attribute.ValueColumn.DataType, this.SourceAttribute.Attribute.Attribute.ValueColumn.DataSize) {
                    MimeType = this.SourceAttribute.Attribute.Attribute.ValueColumn.MimeType,
                    Trimming = this.SourceAttribute.Attribute.Attribute.ValueColumn.Trimming,
                    NullProcessing = this.SourceAttribute.Attribute.Attribute.ValueColumn.NullProcessing,
                    Format = this.SourceAttribute.Attribute.Attribute.ValueColumn.Format
                };
            }
            this._DimensionAttribute.Usage = this.SourceAttribute.Attribute.Attribute.Usage;
            this._DimensionAttribute.Description = this.SourceAttribute.Attribute.Attribute.Description;
            this._DimensionAttribute.Type = this.SourceAttribute.Attribute.Attribute.Type;
            this._DimensionAttribute.AttributeHierarchyDisplayFolder = this.SourceAttribute.Attribute.Attribute.AttributeHierarchyDisplayFolder;
            this._DimensionAttribute.AttributeHierarchyOptimizedState = this.SourceAttribute.Attribute.Attribute.AttributeHierarchyOptimizedState;
            this._DimensionAttribute.AttributeHierarchyOrdered = this.SourceAttribute.Attribute.Attribute.AttributeHierarchyOrdered;
            // The hierarchy is visible only when all three hold: visible in the source, not
            // Hidden, and Selected. Unselected attributes are still created, but their hierarchy
            // is hidden.
            this._DimensionAttribute.AttributeHierarchyVisible = (this.SourceAttribute.Attribute.Attribute.AttributeHierarchyVisible && (this.Hidden == false)) 
                        && (this.Selected == true);
            if ((this.SourceAttribute.Attribute.Attribute.CustomRollupColumn != null)) {
                this._DimensionAttribute.CustomRollupColumn = new DataItem(new CubeAttributeBinding(this.ParentCube.SourceCube.Cube.ID, this.ParentDimension.SourceDimension.Dimension.ID, this.SourceAttribute.Attribute.Attribute.ID, AttributeBindingType.CustomRollup), this.SourceAttribute.Attribute.Attribute.CustomRollupColumn.DataType, this.SourceAttribute.Attribute.Attribute.CustomRollupColumn.DataSize);
            }
            if ((this.SourceAttribute.Attribute.Attribute.CustomRollupPropertiesColumn != null)) {
                this._DimensionAttribute.CustomRollupPropertiesColumn = new DataItem(new CubeAttributeBinding(this.ParentCube.SourceCube.Cube.ID, this.ParentDimension.SourceDimension.Dimension.ID, this.SourceAttribute.Attribute.Attribute.ID, AttributeBindingType.CustomRollupProperties), this.SourceAttribute.Attribute.Attribute.CustomRollupPropertiesColumn.DataType, this.SourceAttribute.Attribute.Attribute.CustomRollupPropertiesColumn.DataSize);
            }
            this._DimensionAttribute.DefaultMember = this.SourceAttribute.Attribute.Attribute.DefaultMember;
            this._DimensionAttribute.DiscretizationBucketCount = this.SourceAttribute.Attribute.Attribute.DiscretizationBucketCount;
            this._DimensionAttribute.DiscretizationMethod = this.SourceAttribute.Attribute.Attribute.DiscretizationMethod;
            this._DimensionAttribute.InstanceSelection = this.SourceAttribute.Attribute.Attribute.InstanceSelection;
            this._DimensionAttribute.IsAggregatable = this.SourceAttribute.Attribute.Attribute.IsAggregatable;
            this._DimensionAttribute.KeyUniquenessGuarantee = this.SourceAttribute.Attribute.Attribute.KeyUniquenessGuarantee;
            this._DimensionAttribute.MemberNamesUnique = this.SourceAttribute.Attribute.Attribute.MemberNamesUnique;
            this._DimensionAttribute.MembersWithData = this.SourceAttribute.Attribute.Attribute.MembersWithData;
            this._DimensionAttribute.MembersWithDataCaption = this.SourceAttribute.Attribute.Attribute.MembersWithDataCaption;
            this._DimensionAttribute.NamingTemplate = this.SourceAttribute.Attribute.Attribute.NamingTemplate;
            // If the source orders by another attribute's key or name and that attribute has no
            // hierarchy enabled, ordering falls back to Name and OrderByAttributeID is not copied.
            // In every other case both values are copied.
            if ((((this.SourceAttribute.Attribute.Attribute.OrderBy == OrderBy.AttributeKey) 
                        || (this.SourceAttribute.Attribute.Attribute.OrderBy == OrderBy.AttributeName)) 
                        && (this.SourceAttribute.Attribute.Attribute.OrderByAttribute.AttributeHierarchyEnabled == false))) {
                this._DimensionAttribute.OrderBy = OrderBy.Name;
            }
            else {
                this._DimensionAttribute.OrderBy = this.SourceAttribute.Attribute.Attribute.OrderBy;
                this._DimensionAttribute.OrderByAttributeID = this.SourceAttribute.Attribute.Attribute.OrderByAttributeID;
            }
            this._DimensionAttribute.RootMemberIf = this.SourceAttribute.Attribute.Attribute.RootMemberIf;
            if ((this.SourceAttribute.Attribute.Attribute.UnaryOperatorColumn != null)) {
                this._DimensionAttribute.UnaryOperatorColumn = new DataItem(new CubeAttributeBinding(this.ParentCube.SourceCube.Cube.ID, this.ParentDimension.SourceDimension.Dimension.ID, this.SourceAttribute.Attribute.Attribute.ID, AttributeBindingType.UnaryOperator), this.SourceAttribute.Attribute.Attribute.UnaryOperatorColumn.DataType, this.SourceAttribute.Attribute.Attribute.UnaryOperatorColumn.DataSize);
            }
            if ((this.SourceAttribute.Attribute.Attribute.SkippedLevelsColumn != null)) {
                this._DimensionAttribute.SkippedLevelsColumn = new DataItem(new CubeAttributeBinding(this.ParentCube.SourceCube.Cube.ID, this.ParentDimension.SourceDimension.Dimension.ID, this.SourceAttribute.Attribute.Attribute.ID, AttributeBindingType.SkippedLevels), this.SourceAttribute.Attribute.Attribute.SkippedLevelsColumn.DataType, this.SourceAttribute.Attribute.Attribute.SkippedLevelsColumn.DataSize);
            }
            // A relationship is copied only if the related attribute has its hierarchy enabled and
            // a sibling destination attribute with the same name exists. The search stops at the
            // first match, so each relationship is added at most once.
            foreach (AttributeRelationship relation  in this.SourceAttribute.Attribute.Attribute.AttributeRelationships) {
                if (relation.Attribute.AttributeHierarchyEnabled) {
                    foreach (DestinationAttributeItem item  in this.ParentDimension.AttributeItems) {
                        if ((item.SourceAttribute.AttributeName == relation.Attribute.Name)) {
                            AttributeRelationship newrelation = this._DimensionAttribute.AttributeRelationships.Add(relation.AttributeID);
                            newrelation.RelationshipType = relation.RelationshipType;
                            newrelation.Cardinality = relation.Cardinality;
                            newrelation.Optionality = relation.Optionality;
                            newrelation.OverrideBehavior = relation.OverrideBehavior;
                            newrelation.Visible = relation.Visible;
                            break;
                        }
                    }
                }
            }
            // These cube-level settings come from the source cube attribute wrapper, not from the
            // dimension attribute. The cube dimension must already hold an attribute with this ID.
            this.ParentDimension.CubeDimension.Attributes[this._DimensionAttribute.ID].AttributeHierarchyVisible = this.SourceAttribute.Attribute.AttributeHierarchyVisible;
            this.ParentDimension.CubeDimension.Attributes[this._DimensionAttribute.ID].AttributeHierarchyOptimizedState = this.SourceAttribute.Attribute.AttributeHierarchyOptimizedState;
            this.ParentDimension.CubeDimension.Attributes[this._DimensionAttribute.ID].AggregationUsage = this.SourceAttribute.Attribute.AggregationUsage;
            // Always returns the success result; any exception raised above propagates to the
            // caller instead.
            return CreationResult.CreationSuccessedResult;
        }
        
        /// <summary>
        /// Each call rebuilds _Members from scratch. It adds each source member's Destination,
        /// raises ChildAdded for each one, and only then marks the collection online.
        /// </summary>
        public void MembersFetch() {
            this.SourceAttribute.FetchItems();
            this._Members = new DestinationObjectsCollection<DestinationMemberItem>(this);
            foreach (SourceMemberItem source  in this.SourceAttribute.Items) {
                this._Members.Add(source.Destination);
                this.ChildAddedRaise(source.Destination);
            }
            this._Members.SetState(DestinationObjectsCollectionState.docsOnline);
        }
        
        /// <summary>
        /// When true, the first read of Members triggers MembersFetch instead of returning an empty
        /// collection.
        /// </summary>
        public bool AutoCreateItems {
            get {
                return this._AutoCreateItems;
            }
            set {
                this._AutoCreateItems = value;
            }
        }
        
        public override string Caption {
            get {
                return this.Name;
            }
        }
        
        public DimensionAttribute DimensionAttribute {
            get {
                return this._DimensionAttribute;
            }
        }
        
        [XmlSave()]
        public bool HasSliceDefined {
            get {
                return this._HasSliceDefined;
            }
            // Returns early when the value is unchanged. Turning the slice off clears member
            // selection recursively, and any change resets SliceConfig to null.
            set {
                if ((this._HasSliceDefined == value)) {
                    return;
                }
                // The assignment happens inside the condition, so the field is updated before the
                // test runs.
                if ((this._HasSliceDefined = value) == false) {
                    this.ClearSelection(Members);
                }
                this._SliceConfig = null;
            }
        }
        
        [XmlSave()]
        public DestinationObjectsCollection<DestinationMemberItem> Members {
            get {
                if ((this._Members != null)) {
                    return this._Members;
                }
                else {
                    if (this.AutoCreateItems) {
                        this.MembersFetch();
                        return this._Members;
                    }
                    else {
                        // The empty collection is cached, so setting AutoCreateItems to true later
                        // will not trigger a fetch through this getter.
                        return (this._Members = new DestinationObjectsCollection<DestinationMemberItem>(this));
                    }
                }
            }
        }
        
        public override string Name {
            get {
                if ((this.SourceAttribute != null)) {
                    return this.SourceAttribute.AttributeName;
                }
                else {
                    return string.Empty;
                }
            }
        }
        
        /// <summary>
        /// Hard casts: a parent chain of other types throws an InvalidCastException.
        /// </summary>
        public DestinationCubeItem ParentCube {
            get {
                return ((DestinationCubeItem)(this.Parent.Parent));
            }
        }
        
        public DestinationDimensionItem ParentDimension {
            get {
                return ((DestinationDimensionItem)(this.Parent));
            }
        }
        
        [XmlSave()]
        public DestinationObjectsCollection<DestinationMemberItem> Slice {
            get {
                DestinationObjectsCollection<DestinationMemberItem> rtn = this._Slice;
                if ((rtn != null)) {
                    return rtn;
                }
                else {
                    return (rtn = (this._Slice = new DestinationObjectsCollection<DestinationMemberItem>(this)));
                }
            }
        }
        
        [XmlSave()]
        public DateRangeSliceConfiguration SliceConfig {
            get {
                return this._SliceConfig;
            }
            set {
                // A non-null config sets HasSliceDefined, whose setter nulls _SliceConfig, so the
                // store below must come last. A null value leaves HasSliceDefined unchanged.
                DateRangeSliceConfiguration config = value;
                if ((config != null)) {
                    this.HasSliceDefined = true;
                    this.ClearSelection(Members);
                }
                this._SliceConfig = config;
            }
        }
        
        /// <summary>
        /// Creates a linked empty source on first access, so this getter never returns null.
        /// </summary>
        public SourceAttributeItem SourceAttribute {
            get {
                SourceAttributeItem rtn = this._SourceAttribute;
                if ((rtn == null)) {
                    SourceAttributeItem s = new SourceAttributeItem();
                    s.Destination = this;
                    rtn = (this._SourceAttribute = s);
                }
                return rtn;
            }
        }
        
        /// <summary>
        /// Validates each slice member, then reports success and marks the attribute valid whatever
        /// the members reported.
        /// </summary>
        void IValidatable.Validate(ValidationArgs vArgs) {
            foreach (DestinationMemberItem member  in this.Slice) {
                ((IValidatable)(member)).Validate(vArgs);
            }
            vArgs.Report.ItemAdd(string.Format("Attribute {0} validated successfully.", this.Caption));
            this._IsValid = true;
        }
        
        bool IValidatable.IsValid() {
            return this._IsValid;
        }
        
        /// <summary>
        /// Breaks the back-link so the source attribute no longer points at this destination.
        /// </summary>
        void IDisposable.Dispose() {
            this._SourceAttribute.Destination = null;
        }
        
        /// <summary>
        /// The date-range ID is the source attribute name.
        /// </summary>
        string IDateRangeHierarchy.ID {
            get {
                return this.Name;
            }
        }
        
        /// <summary>
        /// True when at least one of the day, month, week or year key levels is non-empty.
        /// </summary>
        bool IDateRangeHierarchy.IsDateRange {
            get {
                return ((((!(string.IsNullOrEmpty(this._SourceAttribute.KeyRangeLevelDay)) 
                            || !(string.IsNullOrEmpty(this._SourceAttribute.KeyRangeLevelMonth))) 
                            || !(string.IsNullOrEmpty(this._SourceAttribute.KeyRangeLevelWeek))) 
                            || !(string.IsNullOrEmpty(this._SourceAttribute.KeyRangeLevelYear))));
            }
        }
        
        string IDateRangeHierarchy.KeyRangeLevelDay {
            get {
                return this._SourceAttribute.KeyRangeLevelDay;
            }
        }
        
        string IDateRangeHierarchy.KeyRangeLevelMonth {
            get {
                return this._SourceAttribute.KeyRangeLevelMonth;
            }
        }
        
        string IDateRangeHierarchy.KeyRangeLevelYear {
            get {
                return this._SourceAttribute.KeyRangeLevelYear;
            }
        }
        
        string IDateRangeHierarchy.KeyRangeLevelWeek {
            get {
                return this._SourceAttribute.KeyRangeLevelWeek;
            }
        }
        
        string IDateRangeHierarchy.KeyRangeLevelQuarter {
            get {
                return this._SourceAttribute.KeyRangeLevelQuarter;
            }
        }
    }
}
