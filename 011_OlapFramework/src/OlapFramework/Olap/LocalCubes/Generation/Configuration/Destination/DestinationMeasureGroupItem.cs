/*
 * Builds an Analysis Services measure group in a destination cube from a source measure group,
 * together with its measure group dimensions and selected measures, and validates that
 * configuration. Create first fills the measure list from the source when it is empty. Only if
 * some selected measure is not a distinct count does it build the native group, partition and
 * binding, create the selected dimension items and derive the binding filter from them. Each
 * selected measure is then created. Dimension items come from the source item's dimensions, and
 * each is selected only when the matching cube dimension is to be created. The Parent chain must
 * be a cube and then a database.
 */
using System;
using System.Collections.Generic;
using OlapFramework.Olap.LocalCubes.Generation.Configuration.Source;
using OlapFramework.Olap.LocalCubes.Generation.Configuration.Attributes;
using OlapFramework.Olap.LocalCubes.Generation.Validation;

namespace OlapFramework.Olap.LocalCubes.Generation.Configuration.Destination
{
    /// <summary>
    /// This class is represendation of the match type for <b>DestinationMeasureGroup</b>.
    /// </summary>
    [XmlTagName("DestinationMeasureGroup")]
    [Serializable]
    public class DestinationMeasureGroupItem : DestinationObjectBase, IValidatable, IDisposable
    {
        /// <summary>
        /// Made lazily by Dimensions. FilterGet and Create fill it from the source when it is null
        /// or empty.
        /// </summary>
        private DestinationObjectsCollection<DestinationMeasureGroupDimensionItem> _Dimensions;

        /// <summary>
        /// Null until Items, ItemsCreate or Create makes it.
        /// </summary>
        private DestinationObjectsCollection<DestinationMeasureItem> _Items;

        private SourceMeasureGroupItem _SourceMeasureGroup;

        /// <summary>
        /// Built by Create only when HasNonDistinctCountMeasures is true, otherwise it stays null.
        /// It is not kept across serialization.
        /// </summary>
        [NonSerialized]
        private Microsoft.AnalysisServices.MeasureGroup _MeasureGroup;

        /// <summary>
        /// Read only by the Items getter, and only while _Items is still null.
        /// </summary>
        private bool _AutoCreateItems;

        /// <summary>
        /// Set true at the end of Validate.
        /// </summary>
        private bool _IsValid;
        
        /// <summary>
        /// Creates <c>DestinationMeasureGroupItem</c> instance.
        /// </summary>
        public DestinationMeasureGroupItem()
        {
        }

        /// <summary>
        /// Creates <c>DestinationMeasureGroupItem</c> instance.
        /// </summary>
        /// <param name="aSource">Source measure group.</param>
        public DestinationMeasureGroupItem(SourceMeasureGroupItem aSource)
        {
            // Going through SourceMeasureGroup means a null argument is replaced by a new, empty
            // source before the back link is set.
            _SourceMeasureGroup = aSource;
            SourceMeasureGroup.Destination = this;
        }

        /// <summary>
        /// Gets measure group dimension filter string collected from correspoinging atributes of all selected dimensions.
        /// </summary>
        public string FilterGet()
        {
            // Filling the dimensions here lets a caller ask for the filter before Create or
            // Validate has populated them.
            if (this._Dimensions == null || this._Dimensions.Count == 0)
            {
                DestinationMeasureGroupDimensionsCreate();
            }

            List<string> filters = new List<string>();
            foreach (DestinationMeasureGroupDimensionItem measureGroupDimensionItem in this._Dimensions)
            {
                // Only selected dimensions whose native object Create actually made contribute. A
                // skipped or failed Create leaves MeasureGroupDimension null, so that item is
                // passed over.
                if (measureGroupDimensionItem.Selected && measureGroupDimensionItem.MeasureGroupDimension != null)
                {
                    // The filter is read from the CubeDimensionBinding that is the source of the
                    // native cube dimension, and empty filters are dropped.
                    if (!string.IsNullOrEmpty(((Microsoft.AnalysisServices.CubeDimensionBinding)measureGroupDimensionItem.MeasureGroupDimension.Dimension.Source).Filter))
                    {
                        filters.Add(((Microsoft.AnalysisServices.CubeDimensionBinding)measureGroupDimensionItem.MeasureGroupDimension.Dimension.Source).Filter);
                    }
                }
            }
            if (filters.Count > 0)
            {
                // Non-empty filters are joined with an asterisk, so filters A and B give A*B. With
                // no filters the result is an empty string.
                return string.Join("*", filters.ToArray());
            }
            return string.Empty;
        }

        /// <summary>
        /// The parent must be a DestinationCubeItem and the grandparent a DestinationDatabaseItem,
        /// otherwise the casts throw.
        /// </summary>
        private DestinationCubeItem ParentCubeItem
        {
            get { return (DestinationCubeItem)this.Parent; }
        }

        private DestinationDatabaseItem ParentDatabaseItem
        {
            get { return (DestinationDatabaseItem)this.Parent.Parent; }
        }

        /// <summary>
        /// See <b>DestinationObjectBase.ShouldSave</b>.
        /// </summary>
        protected override bool ShouldSave
        {
            get
            {
                // The group is saved if it is selected itself or if any of its measures is. With
                // no measure list and no selection, it is skipped.
                if (this.Selected)
                    return true;

                if (this._Items != null)
                {
                    foreach (DestinationMeasureItem measureItem in this._Items)
                    {
                        if (measureItem.Selected)
                            return true;
                    }
                }

                return false;
            }
        }
        /// <summary>
        /// See <b>DestinationObjectBase.Source</b>.
        /// </summary>
        [XmlPropertySource]
        [XmlSave]
        protected override StructureObjectBase Source
        {
            get { return SourceMeasureGroup; }
        }

        /// <summary>
        /// See <b>IDestination</b>.
        /// </summary>
        public CreationResult Create()
        {
            // With no measures configured, every source measure is wrapped in a new, selected
            // measure item, so an unconfigured group copies all measures.
            if ((this._Items == null) || (this._Items.Count == 0))
            {
                this._Items = new DestinationObjectsCollection<DestinationMeasureItem>(this);
                foreach (Microsoft.AnalysisServices.Measure measure in this.SourceMeasureGroup.MeasureGroup.Measures)
                {
                    this._Items.Add(new DestinationMeasureItem(new SourceMeasureItem(measure)) { Selected = true });
                }
            }

            // With only distinct-count measures selected, no native group, partition or dimension
            // is built here, but the selected measures are still created in the loop below.
            if (this.HasNonDistinctCountMeasures)
            {
                // Keeps the source group's name, ID and type, but sets MOLAP storage and
                // IgnoreUnrelatedDimensions.
                this._MeasureGroup = this.ParentCubeItem.Cube.MeasureGroups.Add(this.SourceMeasureGroup.MeasureGroup.Name, this.SourceMeasureGroup.MeasureGroup.ID);
                this._MeasureGroup.Type = this.SourceMeasureGroup.MeasureGroup.Type;
                this._MeasureGroup.StorageMode = Microsoft.AnalysisServices.StorageMode.Molap;
                this._MeasureGroup.IgnoreUnrelatedDimensions = true;
                // Error configurations are cloned rather than shared, and a null one stays null.
                // The partition gets its own separate clone.
                this._MeasureGroup.ErrorConfiguration = this.SourceMeasureGroup.MeasureGroup.ErrorConfiguration == null ? null : this.SourceMeasureGroup.MeasureGroup.ErrorConfiguration.Clone();
                
                // A single partition is added, using the group's name as both its name and its ID.
                Microsoft.AnalysisServices.Partition partition = this._MeasureGroup.Partitions.Add(this._MeasureGroup.Name, this._MeasureGroup.Name);
                partition.ErrorConfiguration = this.SourceMeasureGroup.MeasureGroup.ErrorConfiguration == null ? null : this.SourceMeasureGroup.MeasureGroup.ErrorConfiguration.Clone();
                partition.CurrentStorageMode = Microsoft.AnalysisServices.StorageMode.Molap;

                // Binds the group to the source cube's measure group through the database's data
                // source, with persistence set to all.
                this._MeasureGroup.Source = new Microsoft.AnalysisServices.MeasureGroupBinding(this.ParentDatabaseItem.DataSource.ID, this.ParentCubeItem.SourceCube.Cube.ID, this.SourceMeasureGroup.MeasureGroup.ID);
                ((Microsoft.AnalysisServices.MeasureGroupBinding)this._MeasureGroup.Source).Persistence = Microsoft.AnalysisServices.PersistenceType.All;

                // Dimensions are created after the binding exists and before the filter is set,
                // because FilterGet reads the native objects that each item's Create produces.
                if (this._Dimensions == null || this._Dimensions.Count == 0)
                {
                    DestinationMeasureGroupDimensionsCreate();
                }
                foreach (DestinationMeasureGroupDimensionItem measureGroupDimensionItem in this._Dimensions)
                {
                    if (measureGroupDimensionItem.Selected)
                    {
                        measureGroupDimensionItem.Create();
                    }
                }

                ((Microsoft.AnalysisServices.MeasureGroupBinding)this._MeasureGroup.Source).Filter = this.FilterGet();
            }

            // _Items cannot be null here, because the block at the start of Create ensured it.
            foreach (DestinationMeasureItem measureItem in this._Items)
            {
                if (measureItem.Selected)
                {
                    measureItem.Create();
                }
            }

            return CreationResult.CreationSuccessedResult;
        }

        /// <summary>
        /// Creates destination dimension objects according to the source dimension objects collection.
        /// </summary>
        public void DestinationMeasureGroupDimensionsCreate()
        {
            // Source dimensions are ensured first, so every source item in the loop has a
            // Destination to select and add.
            SourceMeasureGroup.SourceMeasureGroupDimensionsCreate();
            
            foreach (SourceMeasureGroupDimensionItem measureGroupDimensionItem in this.SourceMeasureGroup.Dimensions)
            {
                // Matches by cube dimension name. A dimension missing from the destination cube,
                // or one whose ShouldCreateCubeDimension is false, is still added but left
                // unselected.
                DestinationDimensionItem destinationDimensionItem = this.ParentCubeItem.Dimensions.GetByName(measureGroupDimensionItem.Dimension.CubeDimension.Name);
                measureGroupDimensionItem.Destination.Selected = destinationDimensionItem != null ? destinationDimensionItem.ShouldCreateCubeDimension() : false;
                this.Dimensions.Add(measureGroupDimensionItem.Destination);
            }
        }

        /// <summary>
        /// Clarifies if at least one measure is selected.
        /// </summary>
        /// <returns><b>true</b> if at least one measure is selected otherwise <c>false</c>.</returns>
        public bool IsOneMeasureSelected()
        {
            if (this._Items != null)
            {
                foreach (DestinationMeasureItem destinationMeasureItem in this._Items)
                {
                    if (destinationMeasureItem.Selected)
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Auto-creates destition measure objects from source configuratiton.
        /// </summary>
        public void ItemsCreate()
        {
            // Reuses the Destination objects the source measures already hold instead of making
            // new ones, and raises ChildAdded for each so listeners see the new children.
            this._SourceMeasureGroup.ItemsFetchEnsure();
            this._Items = new DestinationObjectsCollection<DestinationMeasureItem>(this);
            foreach (SourceMeasureItem measureGroupDimension in this._SourceMeasureGroup.Items)
            {
                this._Items.Add(measureGroupDimension.Destination);

                this.ChildAddedRaise(measureGroupDimension.Destination);
            }
        }
        /// <summary>
        /// If set to <b>True</b> instructs generator to automatically create all mesures in measure group.
        /// </summary>
        public bool AutoCreateItems
        {
            get { return this._AutoCreateItems; }
            set { this._AutoCreateItems = value; }
        }

        /// <summary>
        /// See <b>IDestination.Caption</b>.
        /// </summary>
        public override string Caption
        {
            get { return this.Name; }
        }

        /// <summary>
        /// Collection of measure groups dimensions assigned to the destination measure group.
        /// </summary>
        [XmlSave]
        public DestinationObjectsCollection<DestinationMeasureGroupDimensionItem> Dimensions
        {
            get
            {
                return (this._Dimensions == null)
                    ?  this._Dimensions = new DestinationObjectsCollection<DestinationMeasureGroupDimensionItem>(this) 
                    : this._Dimensions;
            }
        }

        /// <summary>
        /// Clarifies if measure group has non-distinctcount measures.
        /// </summary>
        /// <returns><c>true</c> if measure group has one or more non-distinctcount measures otherwise <c>false</c>.</returns>
        public bool HasNonDistinctCountMeasures
        {
            get
            {
                // Any selected measure whose type is not mtDistinctCount makes this true.
                // Unselected measures are ignored, and an empty list gives false.
                foreach (DestinationMeasureItem destinationMeasureItem in this._Items)
                {
                    if (destinationMeasureItem.Selected && destinationMeasureItem.SourceMeasure.Type != MeasureType.mtDistinctCount)
                    {
                        return true;
                    }
                }
                return false;
            }
        }

        /// <summary>
        /// Collection of measures assigned to the destination measure group.
        /// </summary>
        [XmlSave]
        public DestinationObjectsCollection<DestinationMeasureItem> Items
        {
            get
            {
                // When AutoCreateItems is set, the first read fills the list from the source,
                // otherwise the list starts empty. Once made, the list is not rebuilt if the flag
                // changes later.
                if (this._Items == null)
                {
                    if (this.AutoCreateItems)
                    {
                        this.ItemsCreate(); /* Auto create measures if AutoCreateItems property is set 'true'. */
                        return this._Items; 
                    }
                    this._Items = new DestinationObjectsCollection<DestinationMeasureItem>(this); /* else just create empty measures collection. */
                }

                return this._Items;
            }
        }

        /// <summary>
        /// Returns native measure group object after creation.
        /// </summary>
        public Microsoft.AnalysisServices.MeasureGroup MeasureGroup
        {
            get { return this._MeasureGroup; }
        }
        
        /// <summary>
        /// See <b>DestinationObjectBase.Name</b>.
        /// </summary>
        public override string Name
        {
            // Reading SourceMeasureGroup creates and links an empty source when none is paired, so
            // asking for the name can have that side effect.
            get { return this.SourceMeasureGroup == null ? string.Empty : this.SourceMeasureGroup.MeasureGroupName; }
        }

        /// <summary>
        /// Returns an enclosed <b>SourceMeasureGroup</b> instance.
        /// </summary>
        public SourceMeasureGroupItem SourceMeasureGroup
        {
            get
            {
                SourceMeasureGroupItem sourceMeasureGroup;
                // Creates and links an empty source on first access, so the getter never returns
                // null.
                if ((sourceMeasureGroup = this._SourceMeasureGroup) == null)
                {
                    (sourceMeasureGroup = new SourceMeasureGroupItem()).Destination = this;
                    this._SourceMeasureGroup = sourceMeasureGroup;
                }
                return sourceMeasureGroup;
            }
        }

        /// <summary>
        /// See <b>IDestination.Validate</b>.
        /// </summary>
        void IValidatable.Validate(ValidationArgs aArgs)
        {
            // The dimension list is built from the source before anything is checked. Then
            // selected dimensions and selected measures are validated in that order, each adding
            // its own report entries.
            DestinationMeasureGroupDimensionsCreate();

            foreach (DestinationMeasureGroupDimensionItem destinationMeasureGroupDimensionIterator in this._Dimensions)
            {
                if (destinationMeasureGroupDimensionIterator.Selected)
                {
                    ((IValidatable)destinationMeasureGroupDimensionIterator).Validate(aArgs);
                }
            }
            foreach (DestinationMeasureItem destinationMeasureItemIterator in this._Items)
            {
                if (destinationMeasureItemIterator.Selected)
                {
                    ((IValidatable)destinationMeasureItemIterator).Validate(aArgs);
                }
            }
            // This entry and the _IsValid flag do not depend on the children's outcomes. Those
            // outcomes appear only in the children's own report items.
            aArgs.Report.ItemAdd(string.Format("Measure group {0} validated successfully.", this.Caption));
            this._IsValid = true;
        }

        /// <summary>
        /// See <b>IDestination.IsValid</b>.
        /// </summary>
        bool IValidatable.IsValid()
        {
            return this._IsValid;
        }

        /// <summary>
        /// See <b>IDisposable.Dispose</b>.
        /// </summary>
        void IDisposable.Dispose()
        {
            // Clears the source's link back to this item and leaves the source object itself in
            // place.
            this.SourceMeasureGroup.Destination = null;
        }
    }
}
