using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using Microsoft.AnalysisServices;



using OlapFramework.Olap.LocalCubes.Generation.Configuration.Source.Actions;
using OlapFramework.Olap.LocalCubes.Generation.Configuration.Destination;
using OlapFramework.Olap.LocalCubes.Generation.Configuration.Attributes;


namespace OlapFramework.Olap.LocalCubes.Generation.Configuration.Source
    {
    /// <summary>
    /// Represents an OLAP source measure group.
    /// </summary>
    [global::System.Serializable]
    [XmlTagName("SourceMeasureGroup")]
public class SourceMeasureGroupItem : SourceObjectBase
        {
        #region Attributes
        /// <summary>
        /// The destination measure group.
        /// </summary>
        private DestinationMeasureGroupItem _Destination;
        /// <summary>
        /// The dimensions.
        /// </summary>
        private SourceObjectsCollection<SourceMeasureGroupDimensionItem> _Dimensions;
        /// <summary>
        /// The items.
        /// </summary>
        private SourceObjectsCollection<SourceMeasureItem> _Items;
        /// <summary>
        /// The assigned measure group.
        /// </summary>
        [NonSerialized]
	private MeasureGroup aMeasureGroup;
        /// <summary>
        /// The measure group name.
        /// </summary>
        private string _MeasureGroupName;
        /// <summary>
        /// Is items fetched?
        /// </summary>
        private bool aItemsFetched;
        #endregion Attributes
        #region Constructors
        /// <summary>
        /// Creates a new source measure group object.
        /// </summary>
        public SourceMeasureGroupItem()
            : base()
            {
            }
        /// <summary>
        /// Creates a new source measure group object.
        /// </summary>
        /// <param name="aMeasureGroup">The assigned measure group.</param>
        public SourceMeasureGroupItem(MeasureGroup aMeasureGroup)
            : base()
            {
            // A null group leaves the name null. MeasureGroup can then only be resolved after
            // MeasureGroupName is set.
            if ((this.aMeasureGroup = aMeasureGroup) != null)
                {
                _MeasureGroupName = ((MeasureGroup)(aMeasureGroup)).Name;
                }
            }
        #endregion Constructors
        #region Methods
        private SourceCubeItem FindParentSourceCube()
            {
            return ((SourceCubeItem)(Parent));
            }
        private List<string> FindParentMeasuresAllowed()
            {
            // Null means no measure restriction, and every fetched measure is kept.
            if (FindParentSourceCube().Restrictions != null)
                if ((FindParentSourceCube().Restrictions).MeasureRestrictions != null)
                    return FindParentSourceCube().Restrictions.MeasureRestrictions;
            return null;
            }
        private SourceObjectsCollection<SourceMeasureItem> ItemsCreate()
            {
            // Server name, version, database and cube are read up the Parent chain: cube,
            // database, server. The action result holds every measure of the group before
            // filtering.
            MeasuresFetchAction lMeasuresFetchAction = ((MeasuresFetchAction)(ExecuteAction(
                new MeasuresFetchAction(
                    ((SourceServerItem)((SourceDatabaseItem)((SourceCubeItem)(Parent)).Parent).Parent).ServerName,
                    ((SourceServerItem)((SourceDatabaseItem)((SourceCubeItem)(Parent)).Parent).Parent).ServerVersion,
                    ((SourceDatabaseItem)((SourceCubeItem)(Parent)).Parent).DatabaseName,
                    ((SourceCubeItem)(Parent)).CubeName,
                    MeasureGroupName))));
            SourceObjectsCollection<SourceMeasureItem> lItems = lMeasuresFetchAction.Measures;
            SourceObjectsCollection<SourceMeasureItem> lResult = new SourceObjectsCollection<SourceMeasureItem>(this);
            bool lItemFound;
            // With restrictions, only exact, case-sensitive name matches are kept, e.g. allowed
            // ["Sales Amount"] keeps "Sales Amount" and drops "Order Count". A non-null empty list
            // drops every measure.
            foreach (SourceMeasureItem lItem in lItems)
                if (FindParentMeasuresAllowed() == null || FindParentMeasuresAllowed().Contains(lItem.MeasureName))
                    {
                    lItemFound = false;
                    // If a destination item already refers to a source measure of the same name,
                    // that instance is reused so the destination links stay valid. The first match
                    // wins.
                    if (Destination != null)
                        foreach (DestinationMeasureItem lDestinationItem in Destination.Items)
                            if (lDestinationItem.SourceMeasure.MeasureName == lItem.MeasureName)
                                {
                                lResult.Add(lDestinationItem.SourceMeasure);
                                lItemFound = true;
                                break;
                                }
                    if (!(lItemFound))
                        lResult.Add(lItem);
                    }
            // Order follows the fetched measures, not the destination items.
            return lResult;
            }
        /// <summary>
        /// Fetches items of current source measure group object.
        /// </summary>
        public void ItemsFetch()
            {
            // Always fetches again and replaces the collection, even if items were fetched before.
            _Items = ItemsCreate();
            ItemsFetched = true;
            }
        /// <summary>
        /// Ensures that items of current source measure group
        /// object are fetched.
        /// </summary>
        public void ItemsFetchEnsure()
            {
            // Fetches at most once per instance; later calls keep the first result.
            if (!(ItemsFetched))
                {
                _Items = ItemsCreate();
                ItemsFetched = true;
                }
            }
        /// <summary>
        /// Fills dimension collection of current source measure group.
        /// </summary>
        public void SourceMeasureGroupDimensionsCreate()
            {
            // Appends without clearing, so calling this twice duplicates every dimension. It also
            // needs MeasureGroup to resolve through the parent cube.
            foreach (MeasureGroupDimension lDimension in this.MeasureGroup.Dimensions)
                {
                Dimensions.Add(new SourceMeasureGroupDimensionItem(lDimension));
                }
            }
        /// <summary>
        /// Returns a textual description/identification of a source measure group.
        /// </summary>
        /// <returns>A textual description/identification of a source measure group.</returns>
        public override string ToString()
            {
            return _MeasureGroupName;
            }
        /// <summary>
        /// Returns dimensions of current source measure group object.
        /// </summary>
        public SourceObjectsCollection<SourceMeasureGroupDimensionItem> Dimensions
            {
            get
                {
                if (_Dimensions == null)
                    _Dimensions = new SourceObjectsCollection<SourceMeasureGroupDimensionItem>(this);
                return _Dimensions;
                }
            }
        /// <summary>
        /// Returns measure group name of current source measure group object.
        /// </summary>
        [XmlSave]
        public string MeasureGroupName
            {
            get
                {
                // The name of an attached measure group wins over the stored name.
                if (aMeasureGroup != null)
                    return aMeasureGroup.Name;
                return _MeasureGroupName;
                }
            set
                {
                _MeasureGroupName = value;
                }
            }
        /// <summary>
        /// Returns destination part of current source measure group object.
        /// </summary>
        public DestinationMeasureGroupItem Destination
            {
            get
                {
                if (_Destination == null)
                    _Destination = new DestinationMeasureGroupItem(this);
                return _Destination;
                }
            set
                {
                _Destination = value;
                }
            }
        /// <summary>
        /// Returns measure group of current source measure group object.
        /// </summary>
        public MeasureGroup MeasureGroup
            {
            get
                {
                // Resolved by name from the parent cube and cached. Parent must be a
                // SourceCubeItem.
                if (aMeasureGroup == null)
                    return (aMeasureGroup = ((SourceCubeItem)(Parent)).Cube.MeasureGroups.GetByName(_MeasureGroupName));
                return aMeasureGroup;
                }
            }
        private bool ItemsFetched
            {
            get
                {
                return aItemsFetched;
                }
            set
                {
                aItemsFetched = value;
                }
            }
        /// <summary>
        /// Returns items of current source measure group object.
        /// </summary>
        public SourceObjectsCollection<SourceMeasureItem> Items
            {
            get
                {
                // Returns an empty collection until ItemsFetch or ItemsFetchEnsure has run;
                // reading this does not fetch anything.
                if (_Items == null)
                    _Items = new SourceObjectsCollection<SourceMeasureItem>(this);
                return _Items;
                }
            }
        #endregion Properties
        }
    }
