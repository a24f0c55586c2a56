#region Using directives

using System;
using System.Xml;
using System.Runtime.InteropServices;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Xml.Serialization;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

#endregion

namespace Microsoft.AnalysisServices
{
    // **************************************************
    // AggregationInstanceMeasure class
    // **************************************************
    [Guid("3BC1F152-081A-42D4-9154-96B8F1E2E9C9")]
    [Designer("Microsoft.DataWarehouse.Design.EmptyComponentDesigner, Microsoft.DataWarehouse, PublicKeyToken=89845dcd8080cc91", typeof(IDesigner))]
    public class AggregationInstanceMeasure : ModelComponent, ICloneable
    {

        /// <summary>
        /// Key of this item in its collection. It is null until set when the parameterless
        /// constructor is used.
        /// </summary>
        string measureID;
        DataItem source;

        /// <summary>
        /// Copy the properties of this object to another.
        /// </summary>
        /// <returns>A copy of the object.</returns>
        public AggregationInstanceMeasure Clone()
        {
            // The fresh target is not owned, so the MeasureID assignment in CopyTo cannot throw
            // here.
            return (CopyTo(new AggregationInstanceMeasure()));
        }

        /// <summary>
        /// Copy the properties of this object to another.
        /// </summary>
        /// <param name="obj">The object to copy to.</param>
        /// <returns>A copy of the object.</returns>
        public AggregationInstanceMeasure CopyTo(AggregationInstanceMeasure obj)
        {
            base.CopyTo(obj);

            // Throws InvalidOperationException if obj is owned by a collection and has a different
            // MeasureID. Base state has already been copied at that point.
            obj.MeasureID = MeasureID;
            // The source is cloned so the copy does not share a DataItem with this object. A null
            // source stays null.
            obj.Source =  (source == null ? null : source.Clone());
            
            return obj;
        }

        /// <summary>
        /// Explicit interface form that returns object. It builds the same copy as the typed Clone.
        /// </summary>
        object ICloneable.Clone()
        {
            return (CopyTo(new AggregationInstanceMeasure()));
        }

        /// <summary>
        /// Create a new AggregationInstanceMeasure object.
        /// </summary>
		public AggregationInstanceMeasure() { }

        /// <summary>
        /// Create a new AggregationInstanceMeasure object.
        /// </summary>
        /// <param name="measureId">Measure ID is a required parameter.</param>
        public AggregationInstanceMeasure(string measureId)
        {
            // Goes through the setter so the ID is trimmed. The object is not owned yet, so this
            // cannot throw.
            MeasureID = measureId;
        }

        /// <summary>
        /// internal
        /// </summary>
        protected internal override string FriendlyName
        {
            get
            {
                Measure instance = MeasureOrNull;
                // Falls back to the raw ID when no Measure is resolved, so this is null for an
                // object whose ID was never set.
                return instance == null ? measureID : instance.Name;
            }
        }
        /// <summary>
        /// internal
        /// </summary>
        protected internal override string KeyForCollection
        {
            // Reads through the property, which returns the same trimmed value as the field.
            get { return this.MeasureID; }
        }
        /// <summary>
        /// The MeasureID of this object.  Part of the required state for creation
        /// </summary>
        /// <remarks>
        /// Throws InvalidOperationException if owned by a collection, or not valid to change.
        /// </remarks>
        [XmlElement(IsNullable = false)]
        public string MeasureID
        {
            get { return this.measureID; }
            set
            {
                // Compares the untrimmed value. With "M" stored, setting "M " counts as a change
                // and throws while owned. Setting the identical string is a no-op even when owned.
                if (measureID != value)
                {
                    // The ID is the collection key, so it cannot change while owned. Remove the
                    // item, rename it, then add it back.
                    if (OwningCollection != null)
                        throw new System.InvalidOperationException(Microsoft.AnalysisServices.SR.PropertyCannotBeChangedForObjectInCollection("MeasureID", typeof(Microsoft.AnalysisServices.AggregationInstanceMeasure).Name));
                    measureID = Utils.Trim(value);
                }
            }
        }
        /// <summary>
        /// internal
        /// </summary>
        internal Measure MeasureOrNull
        {
            get
            {
                return null;
            }
        }

        /// <summary>
        /// The DataItem of this object.
        /// </summary>
        [XmlElement(IsNullable = false)]
        public DataItem Source
        {
            get { return this.source; }
            set
            {
                // The old and new DataItem are handed to DataItem.ChangeValue along with this
                // object, and the result of that call is what gets stored.
                this.source = DataItem.ChangeValue(this, this.source, value);
            }
        }
    }
    // End of AggregationInstanceMeasure

    // **************************************************
    // AggregationInstanceMeasureCollection class
    // **************************************************
    [Guid("7A5BED13-C9C9-4049-B78C-2919538B7449")]
    public sealed class AggregationInstanceMeasureCollection : ModelComponentCollection
    {
        /// <summary>
        /// Only this assembly creates the collection, and each collection is tied to one
        /// AggregationInstance parent.
        /// </summary>
        internal AggregationInstanceMeasureCollection(AggregationInstance parent) : base(parent) { }

        /// <summary>
        /// Add an object to the collection.
        /// </summary>
        /// <param name="item">The object to add.</param>
        /// <returns>Index of the object added.</returns>
        public int Add(AggregationInstanceMeasure item)
        {
            return base.Add(item);
        }

        /// <summary>
        /// Add an object to the collection.
        /// </summary>
        /// <param name="measureId">The object to add.</param>
        /// <returns>The AggregationInstanceMeasure item added.</returns>
        public AggregationInstanceMeasure Add(string measureId)
        {
            // Built through the ID constructor, so the ID is trimmed and the item is unowned
            // before base.Add. The new item is returned instead of its index.
            AggregationInstanceMeasure obj = new AggregationInstanceMeasure(measureId);
            base.Add(obj);
            return obj;
        }

        /// <summary>
        /// Determine if the collection contains an object.
        /// </summary>
        /// <param name="item">The object to check for.</param>
        /// <returns>True if the object is contained in the collection.</returns>
        public bool Contains(AggregationInstanceMeasure item)
        {
            return base.Contains(item);
        }

        /// <summary>
        /// Determine if the collection contains an object.
        /// </summary>
        /// <param name="measureId">The object to check for.</param>
        /// <returns>True if the object is contained in the collection.</returns>
        public bool Contains(string measureId)
        {
            return base.Contains(measureId);
        }

        /// <summary>
        /// Find an object from the collection with the given keys values.
        /// </summary>
        /// <param name="measureId">The keys values of the item to find.</param>
        /// <returns>The first object in the collection with given key values.
        /// Returns null if object was not found.</returns>
        public AggregationInstanceMeasure Find(string measureId)
        {
            // Passes false and null to GetItem where the string indexer passes true and
            // "MeasureID". The contract of this method is null on a miss.
            return (AggregationInstanceMeasure)base.GetItem(measureId, false, null);
        }


        /// <summary>
        /// Determine the index of an object in the collection.
        /// </summary>
        /// <param name="item">The object to locate.</param>
        /// <returns>The zero-based index of the object. If not contained, returns -1.</returns>
        public int IndexOf(AggregationInstanceMeasure item)
        {
            return base.IndexOf(item);
        }

        /// <summary>
        /// Determine the index of an object in the collection.
        /// </summary>
        /// <param name="measureId">The object to locate.</param>
        /// <returns>The zero-based index of the object. If not contained, returns -1.</returns>
        public int IndexOf(string measureId)
        {
            return base.IndexOf(measureId);
        }


        /// <summary>
        /// Insert an object into the collection at a specific index.
        /// </summary>
        /// <param name="index">The index of the object to insert.</param>
        /// <param name="item">The object to insert.</param>
        public void Insert(int index, AggregationInstanceMeasure item)
        {
            // No range check here, so validation is left to the base collection.
            base.Insert(index,item);
        }


        /// <summary>
        /// Insert an object into the collection at a specific index.
        /// </summary>
        /// <param name="index">The index of the object to insert.</param>
        /// <param name="measureId">The object to insert.</param>
        /// <returns>The AggregationInstanceMeasure item added.</returns>
        public AggregationInstanceMeasure Insert(int index, string measureId)
        {
            // Checked before the object is created, so a bad index builds nothing. Index == Count
            // appends: with 2 items, indices 0 to 2 are valid.
            if (index < 0 || index > Count)
                throw new ArgumentOutOfRangeException("index", index, Microsoft.AnalysisServices.SR.Collections_IndexOutOfRangeException);
            AggregationInstanceMeasure obj = new AggregationInstanceMeasure(measureId);
            base.Insert(index, obj);
            return obj;
        }


        /// <summary>
        /// Move an object to a specified index.
        /// </summary>
        /// <param name="item">The object to move.</param>
        /// <param name="toIndex">The index to move to.</param>
        public void Move(AggregationInstanceMeasure item, int toIndex) { base.Move(item, toIndex); }
        /// <summary>
        /// Move an object to a specified index.
        /// </summary>
        /// <param name="fromIndex">The index of the object to move.</param>
        /// <param name="toIndex">The index to move to.</param>
        public AggregationInstanceMeasure Move(int fromIndex, int toIndex) { return (AggregationInstanceMeasure)base.Move(fromIndex, toIndex); }
        /// <summary>
        /// Move an object to a specified index.
        /// </summary>
        /// <param name="measureId">The objecst key value to move.</param>
        /// <param name="toIndex">The index to move to.</param>
        public AggregationInstanceMeasure Move(string measureId, int toIndex) { return (AggregationInstanceMeasure)base.Move(measureId, toIndex); }


        /// <summary>
        /// Remove an object from the collection.
        /// </summary>
        /// <param name="item">The object to remove.</param>
        /// <exception cref="System.InvalidOperationException">If object is used by the server.</exception>
        /// <remarks>If object is owned internally by an object then this method will fail.</remarks>
        public void Remove(AggregationInstanceMeasure item) { base.Remove(item, true); }
        /// <summary>
        /// Remove an object from the collection.
        /// </summary>
        /// <param name="measureId">The object to remove.</param>
        /// <exception cref="System.InvalidOperationException">If object is used by the server.</exception>
        /// <remarks>If object is owned internally by an object then this method will fail.</remarks>
        public void Remove(string measureId) { base.Remove(measureId, true); }


        /// <summary>
        /// Remove an object from the collection.
        /// </summary>
        /// <param name="item">The object to remove.</param>
        /// <param name="cleanUp">If set to true will remove the object from any object referencing it.</param>
        /// <exception cref="System.InvalidOperationException">If object is used and cleanUp is set to false.</exception>
        /// <exception cref="System.InvalidOperationException">If object is owned internally by an object and cleanUp is true.</exception>
        public void Remove(AggregationInstanceMeasure item, bool cleanUp) { base.Remove(item, cleanUp); }
        /// <summary>
        /// Remove an object from the collection.
        /// </summary>
        /// <param name="measureId">The object to remove.</param>
        /// <param name="cleanUp">If set to true will remove the object from any object referencing it.</param>
        /// <exception cref="System.InvalidOperationException">If object is used and cleanUp is set to false.</exception>
        /// <exception cref="System.InvalidOperationException">If object is owned internally by an object and cleanUp is true.</exception>
        public void Remove(string measureId, bool cleanUp) { base.Remove(measureId, cleanUp); }
        /// <summary>
        /// Read-only, so order changes go through Insert and Move.
        /// </summary>
        public AggregationInstanceMeasure this[int index]
        {
            get { return (AggregationInstanceMeasure)base[index]; }
        }
        public AggregationInstanceMeasure this[string measureId]
        {
            // Use Find instead when a missing ID is an expected case.
            get { return (AggregationInstanceMeasure)base.GetItem(measureId, true, "MeasureID"); }
        }
        /// <summary>
        /// internal
        /// </summary>
        protected override Type ItemsType
        {
            get
            {
                // Must match the item type of the typed members above.
                return typeof(AggregationInstanceMeasure);
            }
        }
    }
    // End of AggregationInstanceMeasureCollection
}
