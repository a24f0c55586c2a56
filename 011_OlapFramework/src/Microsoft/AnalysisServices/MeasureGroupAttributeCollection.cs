using System;
using System.Runtime.InteropServices;
using System.Xml.Serialization;

namespace Microsoft.AnalysisServices
{
	/// <summary>
    /// Represents a collection of <see cref="MeasureGroupAttribute"/> objects.
	/// </summary>
    [Guid("C1AC4669-8692-4318-A4E8-DF97F160240C")]
    public sealed class MeasureGroupAttributeCollection : ModelComponentCollection
    {
        /// <summary>
        /// Only a MeasureGroupDimension can create this collection, so items added here get that
        /// dimension as their parent.
        /// </summary>
        internal MeasureGroupAttributeCollection (MeasureGroupDimension parent) : base (parent)
        {
        }

        // typed accessors
        /// <summary>
        /// Appends an object to the end of this collection.
        /// </summary>
        /// <param name="item">The object to be added to the end of this collection. The value can be null.</param>
        /// <returns>The zero-based index at which the value has been added.</returns>
        public int Add (MeasureGroupAttribute item)
        {
            return base.Add (item);
        }

        // inserting added for convenience

        /// <summary>
        /// Initializes a new object and appends it to the end of this collection.
        /// </summary>
        /// <param name="attributeId">The referenced Attribute ID.</param>
        /// <returns>A new <see cref="MeasureGroupAttribute"/> object.</returns>
        public MeasureGroupAttribute Add (string attributeId)
        {
            // The attribute is built and its ID is set before it is added, because once it is in
            // the collection the ID can no longer change.
            MeasureGroupAttribute c = new MeasureGroupAttribute (attributeId);
            base.Add (c);
            return c;
        }

        /// <summary>
        /// Determines whether the specified object is in this collection. The search uses the
        /// <see cref="MeasureGroupAttribute.AttributeID"/> property.
        /// </summary>
        /// <param name="item">The object to locate in the collection.</param>
        /// <returns><code>true</code> if item is found in collection.</returns>
        public bool Contains (MeasureGroupAttribute item)
        {
            return base.Contains (item);
        }

        /// <summary>
        /// Determines whether the specified object is in this collection. The search uses the
        /// <see cref="MeasureGroupAttribute.AttributeID"/> property.
        /// </summary>
        /// <param name="attributeId">The Attribute ID to locate in the collection.</param>
        /// <returns><code>true</code> if item is found in collection.</returns>
        public bool Contains (string attributeId)
        {
            return base.Contains (attributeId);
        }

        /// <summary>
        /// Finds the specified object in this collection. The search uses the
        /// <see cref="MeasureGroupAttribute.AttributeID"/> property.
        /// </summary>
        /// <param name="attributeId">The Attribute ID to locate in the collection.</param>
        /// <returns>The object with the specified Attribute ID. If item is not found in the collection, null is returned.</returns>
        public MeasureGroupAttribute Find (string attributeId)
        {
            // Passing false makes a missing ID return null. The string indexer passes true and
            // throws instead.
            return (MeasureGroupAttribute) GetItem (attributeId, false, null);
        }

        /// <summary>
        /// Determines the index of a specific item in this collection. The search uses the
        /// <see cref="MeasureGroupAttribute.AttributeID"/> property.
        /// </summary>
        /// <param name="item">The object to locate in the collection.</param>
        /// <returns>The zero-based index of the object in the collection. If item is not found in the collection, -1 is returned.</returns>
        public int IndexOf (MeasureGroupAttribute item)
        {
            return base.IndexOf (item);
        }

        /// <summary>
        /// Determines the index of a specified object in this collection. The search uses the
        /// <see cref="MeasureGroupAttribute.AttributeID"/> property.
        /// </summary>
        /// <param name="attributeId">The Attribute ID to locate in the collection.</param>
        /// <returns>The zero-based index of the object in the collection. If item is not found in the collection, -1 is returned.</returns>
        public int IndexOf (string attributeId)
        {
            return base.IndexOf (attributeId);
        }

        /// <summary>
        /// Inserts the specified object into this collection at the specified index.
        /// </summary>
        /// <param name="index">The zero-based index at which item should be inserted.</param>
        /// <param name="item">The object to be inserted to this collection. The value can be null.</param>
        public void Insert (int index, MeasureGroupAttribute item)
        {
            base.Insert (index, item);
        }

        /// <summary>
        /// Initializes a new object and inserts it into this collection at the specified index.
        /// </summary>
        /// <param name="index">The zero-based index at which the new object should be inserted.</param>
        /// <param name="attributeId">The referenced attribute ID.</param>
        /// <returns>A new <see cref="MeasureGroupAttribute"/> object.</returns>
        public MeasureGroupAttribute Insert (int index, string attributeId)
        {
            // The range is checked before the object is created, so a bad index leaves no orphan
            // attribute. With Count = 3, indexes 0 through 3 are valid, and 3 appends.
            if (index < 0 || index > Count)
                throw new ArgumentOutOfRangeException("index", index, SR.Collections_IndexOutOfRangeException);
            MeasureGroupAttribute c = new MeasureGroupAttribute (attributeId);
            base.Insert (index, c);
            return c;
        }

        /// <summary>
        /// Moves item to the specified new position. The search uses the
        /// <see cref="MeasureGroupAttribute.AttributeID"/> property.
        /// </summary>
        /// <param name="item">The object to move.</param>
        /// <param name="toIndex">The zero-based index that specifies the new location of item.</param>
        public void Move (MeasureGroupAttribute item, int toIndex)
        {
            base.Move (item, toIndex);
        }

        /// <summary>
        /// Moves the specified object to a new location in this collection.
        /// </summary>
        /// <param name="fromIndex">The zero-based index specifying the location of the object to move.</param>
        /// <param name="toIndex">The zero-based index specifying the new location of the object.</param>
        /// <returns>A MeasureGroupAttribute object that represents the moved object.</returns>
        public MeasureGroupAttribute Move (int fromIndex, int toIndex)
        {
            return (MeasureGroupAttribute) base.Move (fromIndex, toIndex);
        }

        /// <summary>
        /// Moves item to the specified new position. the search uses the
        /// <see cref="MeasureGroupAttribute.AttributeID"/> property to identify the object to move.
        /// </summary>
        /// <param name="attributeId">The attribute that identifies the object to move.</param>
        /// <param name="toIndex">The zero-based index specifying the new location of the object.</param>
        /// <returns>A MeasureGroupAttribute object that represents the moved object.</returns>
        public MeasureGroupAttribute Move (string attributeId, int toIndex)
        {
            return (MeasureGroupAttribute) base.Move (attributeId, toIndex);
        }

        /// <summary>
        /// Removes the first occurrence of the specified object from this collection.
        /// </summary>
        /// <param name="item">The object to be removed from this collection. The value can be null.</param>
        public void Remove (MeasureGroupAttribute item)
        {
            // Uses cleanUp = true. Only the two-argument overloads let the caller take over
            // clean-up.
            base.Remove (item, true);
        }

        /// <summary>
        /// Removes the object having the specified key from this collection. The search is casesensitive,
        /// and the object matching item must exist in this collection.
        /// </summary>
        /// <param name="attributeId">The object to be removed from this collection. The value can be null.</param>
        public void Remove (string attributeId)
        {
            // Removes by key. The item must exist, and the key comparison is case-sensitive.
            base.Remove (attributeId, true);
        }

        /// <summary>
        /// Removes the first occurrence of the specified object from this collection.
        /// </summary>
        /// <param name="item">The object to be removed from this collection. The value can be null.</param>
        /// <param name="cleanUp">If false, then the caller cleans up the object. This is used by Undo/Rendo only.</param>
        public void Remove (MeasureGroupAttribute item, bool cleanUp)
        {
            // With cleanUp false, the removed object is left for the caller to clean up.
            base.Remove (item, cleanUp);
        }

        /// <summary>
        /// Removes the object having the specified key from this collection. The search is casesensitive,
        /// and the object matching item must exist in this collection.
        /// </summary>
        /// <param name="attributeId">The object to be removed from this collection. The value can be null.</param>
        /// <param name="cleanUp">If false, then the caller cleans up the object. This is used by Undo/Rendo only.</param>
        public void Remove (string attributeId, bool cleanUp)
        {
            base.Remove (attributeId, cleanUp);
        }

        /// <summary>
        /// Indexer that allows accessing a MeasureGroupAttribute by index. 
        /// </summary>
        public MeasureGroupAttribute this[int index]
        {
            get { return (MeasureGroupAttribute) base[index]; }
        }

        /// <summary>
        /// Indexer that allows accessing a MeasureGroupAttribute by the name. 
        /// </summary>
        public MeasureGroupAttribute this[string attributeId]
        {
            // A missing ID throws. "AttributeID" is passed so the error names the key property.
            get { return (MeasureGroupAttribute) GetItem (attributeId, true, "AttributeID"); }
        }

        /// <summary>
        /// Gets the type of the objects in this collection.
        /// </summary>
        protected override Type ItemsType
        {
            // This must remain MeasureGroupAttribute to agree with the casts made by the typed
            // accessors above.
            get { return typeof (MeasureGroupAttribute); }
        }
    }
}
