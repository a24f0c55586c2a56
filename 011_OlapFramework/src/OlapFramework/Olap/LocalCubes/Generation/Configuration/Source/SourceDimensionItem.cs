/*
 * Wraps one dimension of a source cube in the configuration tree (server, database, cube,
 * dimension) and loads its attributes and hierarchies through fetch actions run by ExecuteAction.
 * ItemsFetch rebuilds both collections. A fetched item is kept only when the cube has no hierarchy
 * restriction for this dimension or the restriction lists its name. When the destination already
 * holds an item with that name, the destination's own source object is reused instead of the
 * fetched one. The AMO dimension is not serialized and is looked up again by name from the parent
 * cube when needed.
 */
using System;
using System.Collections.Generic;
using Microsoft.AnalysisServices;
using OlapFramework.Olap.LocalCubes.Generation.Configuration.Attributes;
using OlapFramework.Olap.LocalCubes.Generation.Configuration.Destination;
using OlapFramework.Olap.LocalCubes.Generation.Configuration.Source.Actions;

namespace OlapFramework.Olap.LocalCubes.Generation.Configuration.Source
{
    /// <summary>
    /// Item of the source dimension.
    /// </summary>
    /// 
    [Serializable]
    [XmlTagName("SourceDimension")]
    public class SourceDimensionItem : SourceObjectBase
    {
        /// <summary>
        /// Cube dimension field.
        /// </summary>
        /// 
        [NonSerialized]
        private CubeDimension _Dimension;

        /// <summary>
        /// Name of a dimension.
        /// </summary>
        /// 
        private string _DimensionName;

        /// <summary>
        /// Additional item which is the destination for the source.
        /// </summary>
        /// 
        private DestinationDimensionItem _Destination;

        /// <summary>
        /// Attributes collection.
        /// </summary>
        /// 
        private StructureCollectionBase<SourceAttributeItem> _Attributes;

        /// <summary>
        /// Hierarchies collection.
        /// </summary>
        /// 
        private StructureCollectionBase<SourceHierarchyItem> _Hierarchies;

        /// <summary>
        /// Type of a dimension.
        /// </summary>
        /// 
        private DimensionType _Type;

        /// <summary>
        /// Constructor.
        /// </summary>
        /// 
        public SourceDimensionItem()
        {
        }

        /// <summary>
        /// Constructor which uses AMO library.
        /// </summary>
        /// <param name="aDimension">A dimension from the library.</param>
        /// 
        public SourceDimensionItem(
            CubeDimension aDimension)
        {
            // The assignment sits inside the test, so a null argument leaves the name and type at
            // their defaults.
            if ((this._Dimension = aDimension) != null) {
                this._DimensionName = this._Dimension.Name;
                // Only the AMO Time type maps to the local Time; every other AMO type, for example
                // Geography, becomes Regular.
                this._Type = this._Dimension.Dimension.Type == Microsoft.AnalysisServices.DimensionType.Time
                    ? DimensionType.Time : DimensionType.Regular;
            }
        }

        /// <summary>
        /// Gets the source cube.
        /// </summary>
        /// <returns></returns>
        /// 
        private SourceCubeItem SourceCubeGet()
        {
            // The parent must be a SourceCubeItem; any other parent type makes the cast throw.
            return (SourceCubeItem)this.Parent;
        }

        /// <summary>
        /// Gets all allowed hierarchies.
        /// </summary>
        /// <returns></returns>
        /// 
        private List<string> AllowedHierarchiesGet()
        {
            // With no restrictions object, or no dimension-hierarchy restrictions, the method
            // returns null and callers then keep every fetched item.
            if (this.SourceCubeGet().Restrictions != null && this.SourceCubeGet().Restrictions.DimensionHierarchyRestrictions != null) {
                OlapFramework.Olap.LocalCubes.InitStructs.DimensionHierarchyRestriction tDimensionHierarchyRestriction =
                    this.SourceCubeGet().Restrictions.DimensionRestrictionFind(this._DimensionName);

                if (tDimensionHierarchyRestriction != null) {
                    // The same name list filters both attribute names and hierarchy names in the
                    // two fetch methods.
                    return tDimensionHierarchyRestriction.Hierarchies;
                }
            }

            return null;
        }

        /// <summary>
        /// Fetches all attributes.
        /// </summary>
        /// <returns></returns>
        /// 
        private StructureCollectionBase<SourceAttributeItem> AttributesFetch()
        {
            List<string> tDimensionRestrictions = this.AllowedHierarchiesGet();

            StructureCollectionBase<SourceAttributeItem> tResult = new StructureCollectionBase<SourceAttributeItem>(this);
            // The server, database and cube come from three parent levels up, cast to their
            // expected types. The returned object is cast back to read the fetched Attributes.
            AttributesFetchAction tSourceAttributesFetchAction = (AttributesFetchAction)this.ExecuteAction(
                new AttributesFetchAction(
                    ((SourceServerItem)this.Parent.Parent.Parent).ServerName,
                    ((SourceServerItem)this.Parent.Parent.Parent).ServerVersion,
                    ((SourceDatabaseItem)this.Parent.Parent).DatabaseName,
                    ((SourceCubeItem)this.Parent).CubeName,
                    this.DimensionName));

            foreach (SourceAttributeItem tSourceAttribute in tSourceAttributesFetchAction.Attributes) {
                // List.Contains compares case-sensitively. With restriction ["Year","Month"] and
                // fetched Year and Day, only Year passes.
                if (tDimensionRestrictions == null || tDimensionRestrictions.Contains(tSourceAttribute.AttributeName)) {
                    bool tCustomInstanceFound = false;

                    if (this.Destination != null) {
                        // The first destination item whose source attribute has the same name
                        // wins. Its existing SourceAttribute object replaces the freshly fetched
                        // one, so settings already held on it are kept.
                        foreach (DestinationAttributeItem tAttributeItem in this.Destination.AttributeItems) {
                            if (tAttributeItem.SourceAttribute.AttributeName == tSourceAttribute.AttributeName) {
                                tResult.Add(tAttributeItem.SourceAttribute);
                                tCustomInstanceFound = true;
                                break;
                            }
                        }
                    }

                    if (!tCustomInstanceFound) {
                        // With no match in the destination, the fetched object is added as is.
                        tResult.Add(tSourceAttribute);
                    }
                }
            }

            // The result is owned by this item and keeps the fetch order of the action.
            return tResult;
        }

        /// <summary>
        /// Fetches all hierarchies.
        /// </summary>
        /// <returns></returns>
        /// 
        private StructureCollectionBase<SourceHierarchyItem> HierarchiesFetch()
        {
            List<string> tDimensionRestrictions = this.AllowedHierarchiesGet();

            StructureCollectionBase<SourceHierarchyItem> tResult = new StructureCollectionBase<SourceHierarchyItem>(this);
            // Mirrors AttributesFetch, running a HierarchiesFetchAction with the same server,
            // database, cube and dimension arguments.
            HierarchiesFetchAction tSourceHierarchiesFetchAction = (HierarchiesFetchAction)this.ExecuteAction(
                new HierarchiesFetchAction(
                    ((SourceServerItem)this.Parent.Parent.Parent).ServerName,
                    ((SourceServerItem)this.Parent.Parent.Parent).ServerVersion,
                    ((SourceDatabaseItem)this.Parent.Parent).DatabaseName,
                    ((SourceCubeItem)this.Parent).CubeName,
                    this.DimensionName));

            foreach (SourceHierarchyItem tSourceHierarchy in tSourceHierarchiesFetchAction.Hierarchies) {
                // A hierarchy passes when there is no restriction or the list names it exactly.
                if (tDimensionRestrictions == null || tDimensionRestrictions.Contains(tSourceHierarchy.HierarchyName)) {
                    bool tCustomInstanceFound = false;

                    if (this.Destination != null) {
                        foreach (DestinationHierarchyItem tHierarchyItem in this.Destination.HierarchyItems) {
                            // A destination hierarchy with the same name supplies its existing
                            // SourceHierarchy in place of the fetched one.
                            if (tHierarchyItem.SourceHierarchy.HierarchyName == tSourceHierarchy.HierarchyName) {
                                tResult.Add(tHierarchyItem.SourceHierarchy);
                                tCustomInstanceFound = true;
                                break;
                            }
                        }
                    }

                    if (!tCustomInstanceFound) {
                        tResult.Add(tSourceHierarchy);
                    }
                }
            }

            return tResult;
        }

        /// <summary>
        /// Performs fetching on attributes and hierarchies.
        /// </summary>
        /// 
        public void ItemsFetch()
        {
            // Each call replaces both collections wholesale, and each fetch reads the restrictions
            // again.
            this._Attributes = this.AttributesFetch();
            this._Hierarchies = this.HierarchiesFetch();
        }

        /// <summary>
        /// Makes the string name of the item.
        /// </summary>
        /// <returns>String name of the item.</returns>
        /// 
        public override string ToString()
        {
            // Returns the stored name, not DimensionName. It can be null when the item came from a
            // null dimension and no name was set.
            return this._DimensionName;
        }

        /// <summary>
        /// Gets the aggregated and processed collection of the destinations, links used to link multiple local cubes into one result.
        /// </summary>
        /// 
        public DestinationDimensionItem Destination
        {
            // The first read creates an empty destination owned by this item, so the getter never
            // returns null.
            get { return this._Destination ?? (this._Destination = new DestinationDimensionItem(this)); }
            set { this._Destination = value; }
        }

        /// <summary>
        /// Gets the cube dimension.
        /// </summary>
        /// 
        public CubeDimension Dimension
        {
            // After deserialization the field is null because it is not serialized. The first read
            // then finds the dimension by its stored name in the parent cube's AMO cube.
            get { return this._Dimension ?? (this._Dimension = ((SourceCubeItem)this.Parent).Cube.Dimensions.GetByName(this._DimensionName)); }
        }

        /// <summary>
        /// Gets or sets the dimension name.
        /// </summary>
        /// 
        [XmlSave]
        public string DimensionName
        {
            // The live AMO name wins while a dimension is attached, so a value set here shows only
            // when _Dimension is null.
            get { return this._Dimension != null ? this._Dimension.Name : this._DimensionName; }
            set { this._DimensionName = value; }
        }

        /// <summary>
        /// Gets all the attribute items.
        /// </summary>
        /// 
        public StructureCollectionBase<SourceAttributeItem> Attributes
        {
            // Empty until ItemsFetch runs. The lazily made collection is owned by this item.
            get { return this._Attributes ?? (this._Attributes = new StructureCollectionBase<SourceAttributeItem>(this)); }
        }

        /// <summary>
        /// Gets all the hierarchy items.
        /// </summary>
        /// 
        public StructureCollectionBase<SourceHierarchyItem> Hierarchies
        {
            // Empty until ItemsFetch runs, like Attributes.
            get { return this._Hierarchies ?? (this._Hierarchies = new StructureCollectionBase<SourceHierarchyItem>(this)); }
        }

        /// <summary>
        /// Gets or sets the type of the dimension.
        /// </summary>
        /// 
        [XmlSave]
        public DimensionType Type
        {
            // Set from the AMO dimension in the constructor or from saved configuration.
            get { return this._Type; }
            set { this._Type = value; }
        }
    }
}
