using System;

namespace Microsoft.AnalysisServices {
    /// <summary>
    /// Metadata for a collection of versions of aggregation designs, where, with each version of the 
    /// aggregation design, an instance of aggregations, or a set of aggregations, are generated for 
    /// pre-computation as performance enhancement. Provides methods for managing the collection of 
    /// aggregation design versions. Not applicable in the case of tabular models.
    /// </summary>
    /// <remarks>
    /// Parent object: A <see cref="MeasureGroup" /> object that implements aggregation, and can be 
    /// accessed through the <see cref="MeasureGroup.AggregationDesigns" /> property.
    /// </remarks>
    /// <seealso cref="AggregationDesign" />
    /// <seealso cref="AggregationDesignDimension" />
    /// <seealso cref="AggregationDesignAttribute" />
    /// <seealso cref="AggregationDesignAttributeCollection" />
    /// <seealso cref="AggregationDesign.GenerateAggregations(int)" />
    [System.Runtime.InteropServices.Guid("DE776BB8-AD5A-40bf-91A4-D3A440AC0462")]
    public sealed class AggregationDesignCollection : MajorObjectCollection {
        /// <summary>
        /// Only a measure group inside this assembly creates the collection, and it becomes the
        /// owner of every item added later.
        /// </summary>
        internal AggregationDesignCollection(MeasureGroup parent)
            : base(parent) {
        }

        /// <summary>
        /// Expands the collection, adding a new item that is initialized with default values.
        /// </summary>
        /// <returns>The newly created item.</returns>
        public new AggregationDesign Add() {
            // Both the name and the ID are generated, so repeated calls produce distinct defaults.
            return Add(GetNewName(), GetNewID());
        }

        /// <summary>
        /// Adds an existing aggregation design version to the collection.
        /// </summary>
        /// <param name="item">The aggregation design version to be added to the collection.</param>
        /// <returns>The zero-based index at which the item has been inserted.</returns>
        /// <remarks>
        /// The <paramref name="item" /> parameter must not equal <b>null</b>, and its <b>ID</b> and 
        /// <b>Name</b> properties must not equal string objects of zero length.
        /// </remarks>
        public int Add(AggregationDesign item) {
            // Returns the position where the item landed, not the item.
            return base.Add(item);
        }

        /// <summary>
        /// Expands the collection, adding a new item that is initialized with the Name value specified.
        /// </summary>
        /// <param name="name">The value to assign to the <b>Name</b> property.</param>
        /// <returns>The newly created item.</returns>
        public new AggregationDesign Add(string name) {
            // The ID is derived from the given name, not generated independently as in the
            // parameterless Add.
            return Add(name, GetNewID(name));
        }

        /// <summary>
        /// Expands the collection, adding a new item initialized with the Name and ID values specified.
        /// </summary>
        /// <param name="name">The value to assign to the <b>Name</b> property.</param>
        /// <param name="id">The value to assign to the <b>ID</b> property.</param>
        /// <returns>The newly created item.</returns>
        public new AggregationDesign Add(string name, string id) {
            // A new design is constructed here. The existing-item overload inserts the caller's
            // own instance instead.
            AggregationDesign e = new AggregationDesign(name, id);
            base.Add(e);
            // Returns the created item rather than the index that Add(AggregationDesign) returns.
            return e;
        }

        /// <summary>
        /// Determines whether an aggregation design version object is a member of the collection.
        /// </summary>
        /// <param name="item">An AggregationDesign object.</param>
        /// <returns>
        /// <b>true</b> if the collection contains the object's ID value; otherwise, <b>false</b>.
        /// </returns>
        public bool Contains(AggregationDesign item) {
            return base.Contains(item);
        }

        /// <summary>
        /// Determines whether a specified identifier is present in the collection.
        /// </summary>
        /// <param name="id">An identifier.</param>
        /// <returns>
        /// <b>true</b> if the collection contains the specified identifier; otherwise, <b>false</b>.
        /// </returns>
        public new bool Contains(string id) {
            return base.Contains(id);
        }

        /// <summary>
        /// Retrieves an aggregation design version from the collection by its ID property.
        /// </summary>
        /// <param name="id">The ID of the aggregation design version to retrieve.</param>
        /// <returns>
        /// An AggregationDesign object that has the specified Id value, if found; otherwise,
        /// <b>null</b>.
        /// </returns>
        public new AggregationDesign Find(string id) {
            // Passing false makes an unknown ID come back as null. The string indexer passes true
            // instead.
            return (AggregationDesign)(base.GetItem(id, false, null));
        }

        /// <summary>
        /// Retrieves an aggregation design version from the collection by its Name property.
        /// </summary>
        /// <param name="name">The Name of the aggregation design version to retrieve.</param>
        /// <returns>
        /// An AggregationDesign object that has the specified Name value, if found; otherwise,
        /// null.
        /// </returns>
        public AggregationDesign FindByName(string name) {
            return (AggregationDesign)(base.BaseGetByName(name, false));
        }

        /// <summary>
        /// Retrieves an aggregation design version from the collection by its Name property.
        /// </summary>
        /// <param name="name">The Name of the aggregation design version to retrieve.</param>
        /// <returns>
        /// An AggregationDesign object with the specified name.
        /// </returns>
        public AggregationDesign GetByName(string name) {
            // The true flag is the only difference from FindByName, which returns null for an
            // unknown name.
            return (AggregationDesign)(base.BaseGetByName(name, true));
        }

        /// <summary>
        /// Returns the zero-based index of the specified aggregation design version within the collection.
        /// </summary>
        /// <param name="item">The aggregation design version contained in the collection.</param>
        /// <returns>The zero-based index of <i>item</i> within the collection.</returns>
        /// <remarks>This operation does not compare object instances; rather, the value of the 
        /// <b>ID</b> property is used to locate the object.</remarks>
        public int IndexOf(AggregationDesign item) {
            return base.IndexOf(item);
        }

        /// <summary>
        /// Returns the zero-based index of an aggregation design version specified by its identifier.
        /// </summary>
        /// <param name="id">The identifier of an item in the collection.</param>
        /// <returns>The zero-based index of the item within the collection.</returns>
        public new int IndexOf(string id) {
            return base.IndexOf(id);
        }

        /// <summary>
        /// Expands the collection, inserting a new aggregation design at the specified location.
        /// </summary>
        /// <param name="index">The zero-based index location at which to create the object.</param>
        /// <returns>The newly created item that was inserted at <i>index</i> position.</returns>
        /// <remarks>
        /// For detail on inserting into collections, see 
        /// <see cref="MajorObjectCollection.Insert(int)" />.
        /// </remarks>
        public AggregationDesign Insert(int index) {
            // Index may equal Count, which appends. With 3 items, 0 to 3 are accepted and 4 throws
            // ArgumentOutOfRangeException.
            if (index < 0 || index > Count)
                throw new ArgumentOutOfRangeException("index", index, SR.Collections_IndexOutOfRangeException);

            // The range is checked before a name and ID are generated, so an out-of-range index
            // fails before anything is created. The called overload checks it again.
            return Insert(index, GetNewName(), GetNewID());
        }

        /// <summary>
        /// Expands the collection, inserting an existing aggregation design at the specified location.
        /// </summary>
        /// <param name="index">The zero-based index at which to insert the aggregation design object.</param>
        /// <param name="item">An existing aggregation design object to insert.</param>
        /// <remarks>For detail on inserting into collections, see 
        /// <see cref="MajorObjectCollection.Insert(int,MajorObject)" />.</remarks>
        /// <seealso cref="AggregationDesign" />
        public void Insert(int index, AggregationDesign item) {
            base.Insert(index, item);
        }

        /// <summary>
        /// Expands the collection, adding a new item that is initialized with the specified name. 
        /// </summary>
        /// <param name="index">The zero-based index at which to insert the aggregation design 
        /// object.</param>
        /// <param name="name">The value to assign to the Name property.</param>
        /// <returns>The newly created item that was inserted.</returns>
        /// <remarks>For detail on inserting into collections, see 
        /// <see cref="MajorObjectCollection.Insert(int,string)" />.</remarks>
        public new AggregationDesign Insert(int index, string name) {
            // The same 0..Count range applies, checked here before an ID is derived from the name.
            if (index < 0 || index > Count)
                throw new ArgumentOutOfRangeException("index", index, SR.Collections_IndexOutOfRangeException);

            return Insert(index, name, GetNewID(name));
        }

        /// <summary>
        /// Expands the collection, adding a new item that is initialized with a specified Name 
        /// and ID. 
        /// </summary>
        /// <param name="index">The zero-based index at which to insert the aggregation design object.
        /// </param>
        /// <param name="name">The value to assign to the Name property.</param>
        /// <param name="id">The value to assign to the ID property.</param>
        /// <returns>The newly created item that was inserted.</returns>
        public new AggregationDesign Insert(int index, string name, string id) {
            // The range is checked before the design is constructed, so a bad index leaves the
            // collection untouched and creates no design.
            if (index < 0 || index > Count)
                throw new ArgumentOutOfRangeException("index", index, SR.Collections_IndexOutOfRangeException);

            // The design is built first and inserted after, so the caller gets back the same
            // instance that now sits in the collection.
            AggregationDesign agg = new AggregationDesign(name, id);
            base.Insert(index, agg);
            return agg;
        }

        /// <summary>
        /// Moves an item within the collection.
        /// </summary>
        /// <param name="item">The item to move.</param>
        /// <param name="toIndex">The new position of the item in the collection.</param>
        public void Move(AggregationDesign item, int toIndex) {
            base.Move(item, toIndex);
        }

        /// <summary>
        /// Moves the item within the collection.
        /// </summary>
        /// <param name="fromIndex">The current position of the item in the collection.</param>
        /// <param name="toIndex">The new position of the item in the collection.</param>
        /// <returns>
        /// An AggregationDesign object that can be used to modify the 
        /// item's properties. 
        /// </returns>
        public new AggregationDesign Move(int fromIndex, int toIndex) {
            // The moved item is returned, cast back from the base type.
            return (AggregationDesign)(base.Move(fromIndex, toIndex));
        }

        /// <summary>
        /// Moves an item within the collection.
        /// </summary>
        /// <param name="id">The identifier of the item to move.</param>
        /// <param name="toIndex">The new position for the item, indicating one of the following:
        /// <list type="bullet">
        /// <item>
        /// <description>An index value that is greater than or equal to zero and less than 
        ///  the collection size</description>
        /// </item>
        /// <item>
        /// <description>One 
        /// of the <see cref="InsertPositions">InsertPositions</see> constants. </description>
        /// </item>
        /// </list>
        /// </param>
        /// <returns>
        /// An AggregationDesign object that can be used to modify the item's properties.
        /// </returns>
        public new AggregationDesign Move(string id, int toIndex) {
            // The target may be an index or an InsertPositions constant. The moved item is
            // returned.
            return (AggregationDesign)(base.Move(id, toIndex));
        }

        /// <summary>
        /// Removes an item from the collection. Use when performing design-time changes only.
        /// </summary>
        /// <param name="item">The item to remove.</param>
        /// <remarks>
        /// For more information, see 
        /// <see cref="MajorObjectCollection.Remove(MajorObject)" />.
        /// </remarks>
        public void Remove(AggregationDesign item) {
            // The short overload always passes true, so removal also removes referenced objects.
            // Use the two-argument form to keep them.
            base.Remove(item, true);
        }

        /// <summary>
        /// Removes an item from the collection by its identifier. Use when performing design-time 
        /// changes only. 
        /// </summary>
        /// <param name="id">The identifier of the item to remove.</param>
        public new void Remove(string id) {
            // As with removal by item, cleanUp is always true here.
            base.Remove(id, true);
        }

        /// <summary>
        /// Removes an item from the collection. Use when performing design-time changes only.
        /// </summary>
        /// <param name="item">The item to remove.</param>
        /// <param name="cleanUp">
        /// true to remove any referenced objects; otherwise, false.
        /// </param>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Advanced)]
        public void Remove(AggregationDesign item, bool cleanUp) {
            base.Remove(item, cleanUp);
        }

        /// <summary>
        /// Removes an item from the collection by its identifier. Use when performing design-time 
        /// changes only. 
        /// </summary>
        /// <param name="id">The identifier of the item to remove.</param>
        /// <param name="cleanUp">
        /// true to remove any referenced objects; otherwise, false.
        /// </param>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Advanced)]
        public new void Remove(string id, bool cleanUp) {
            base.Remove(id, cleanUp);
        }

        /// <summary>
        /// Gets an item in the collection.
        /// </summary>
        /// <param name="index">The zero-based index of the item in the collection.</param>
        /// <value>The item at the specified <i>index</i>.</value>
        public new AggregationDesign this[int index] {
            get {
                return (AggregationDesign)(base[index]);
            }
        }

        /// <summary>
        /// Gets an item in the collection by its identifier.
        /// </summary>
        /// <param name="id">The identifier of an item in the collection.</param>
        /// <value>
        /// The item that has the specified identifier.
        /// </value>
        public new AggregationDesign this[string id] {
            get {
                // Unlike Find, this passes true together with the property name "ID", so a missing
                // ID is not handed back as null.
                return (AggregationDesign)(base.GetItem(id, true, "ID"));
            }
        }

        /// <summary>
        /// Returns the System.Type of the items in the collection.
        /// </summary>
        /// <value>The type of the object exposed.</value>
        protected override Type ItemsType {
            get {
                // Tells the base collection which item type it holds.
                return typeof(AggregationDesign);
            }
        }

        /// <summary>
        /// Gets a value indicating whether the collection can be preloaded.
        /// </summary>
        /// <value><b>true</b> if the collection can be preloaded; otherwise, <b>false</b>.</value>
        protected override bool Preloadable {
            get {
                // This collection reports itself as preloadable.
                return true;
            }
        }
    }
}
