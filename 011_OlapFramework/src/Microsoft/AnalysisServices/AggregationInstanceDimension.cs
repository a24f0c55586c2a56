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
    // AggregationInstanceDimension class
    // **************************************************
    [Guid("90643750-CFB4-43F2-9192-88E7B5C1075B")]
    [Designer("Microsoft.DataWarehouse.Design.EmptyComponentDesigner, Microsoft.DataWarehouse, PublicKeyToken=89845dcd8080cc91", typeof(IDesigner))]
    public class AggregationInstanceDimension : ModelComponent, ICloneable
    {

        /// <summary>
        /// Created in every constructor with this object as parent, so Attributes is never null and
        /// has no setter. Copies fill the target's own collection instead of replacing it.
        /// </summary>
        AggregationInstanceAttributeCollection attributes;
        string cubeDimensionID;

        /// <summary>
        /// Copy the properties of this object to another.
        /// </summary>
        /// <returns>A copy of the object.</returns>
        public AggregationInstanceDimension Clone()
        {
            // The fresh target is not in any collection, so the CubeDimensionID assignment in
            // CopyTo cannot throw here.
            return (CopyTo(new AggregationInstanceDimension()));
        }

        /// <summary>
        /// Copy the properties of this object to another.
        /// </summary>
        /// <param name="obj">The object to copy to.</param>
        /// <returns>A copy of the object.</returns>
        public AggregationInstanceDimension CopyTo(AggregationInstanceDimension obj)
        {
            base.CopyTo(obj);

            // If obj already sits in a collection and has a different ID, this throws
            // InvalidOperationException after the base state has been copied, which leaves obj
            // partly updated.
            obj.CubeDimensionID = CubeDimensionID;
            // Fills obj's own Attributes collection, whose parent is obj, rather than sharing this
            // object's collection.
            Attributes.CopyTo(obj.Attributes);
            
            return obj;
        }

        /// <summary>
        /// Explicit interface form that returns object. It builds the same copy as the typed Clone.
        /// </summary>
        object ICloneable.Clone()
        {
            return (CopyTo(new AggregationInstanceDimension()));
        }

        /// <summary>
        /// Create a new AggregationInstanceDimension object.
        /// </summary>
		public AggregationInstanceDimension()
        {
            // The ID stays null until set, so KeyForCollection is null for an object built this
            // way.
            this.attributes = new AggregationInstanceAttributeCollection(this);
        }

        /// <summary>
        /// Create a new AggregationInstanceDimension object.
        /// </summary>
        /// <param name="cubeDimensionId">Cube dimension ID is a required parameter.</param>
        public AggregationInstanceDimension(string cubeDimensionId)
        {
            // The attribute collection exists before the ID is set. The setter trims the given ID.
            this.attributes = new AggregationInstanceAttributeCollection(this);
            CubeDimensionID = cubeDimensionId;
        }


        /// <summary>
        /// The AggregationInstanceAttributes of this object.  Part of the required state for creation
        /// </summary>
        [XmlArray(), XmlArrayItem("Attribute", typeof(AggregationInstanceAttribute))]
        [Browsable(false)]
        public AggregationInstanceAttributeCollection Attributes
        {
            get { return this.attributes; }
        }


        /// <summary>
        /// The CubeDimensionID of this object.  Part of the required state for creation
        /// </summary>
        /// <remarks>
        /// Throws InvalidOperationException if owned by a collection, or not valid to change.
        /// </remarks>
        [XmlElement(IsNullable = false)]
        public string CubeDimensionID
        {
            get { return this.cubeDimensionID; }
            set
            {
                // The raw value is compared before trimming. With "A" stored, setting " A" still
                // counts as a change and throws while owned, even though it would store the same
                // "A". Setting the identical string is a no-op and never throws, even when owned.
                if (cubeDimensionID != value)
                {
                    // The ID is the key the owning collection uses for this item, so it is frozen
                    // while owned. To change it, remove the item, change the ID, then add the item
                    // back.
                    if (OwningCollection != null)
                        throw new System.InvalidOperationException(Microsoft.AnalysisServices.SR.PropertyCannotBeChangedForObjectInCollection("CubeDimensionID", typeof(Microsoft.AnalysisServices.AggregationInstanceDimension).Name));
                    cubeDimensionID = Utils.Trim(value);
                }
            }
        }
        /// <summary>
        /// internal
        /// </summary>
        internal Dimension DimensionOrNull
        {
            get
            {
                return null;
            }
        }
        /// <summary>
        /// internal
        /// </summary>
        protected internal override string FriendlyName
        {
            get
            {
                Dimension instance = DimensionOrNull;
                // Falls back to the raw ID whenever no Dimension is resolved, so this is null when
                // the ID was never set.
                return instance == null ? cubeDimensionID : instance.Name;
            }
        }
        /// <summary>
        /// internal
        /// </summary>
        protected internal override string KeyForCollection
        {
            // Reads the trimmed field, which is the same value CubeDimensionID returns.
            get { return this.cubeDimensionID; }
        }
    }
    // End of AggregationInstanceDimension

    // **************************************************
    // AggregationInstanceDimensionCollection class
    // **************************************************
    [Guid("BB67D036-645E-4366-BCD2-2A3F2A97A63B")]
    public sealed class AggregationInstanceDimensionCollection : ModelComponentCollection
    {
        /// <summary>
        /// Only code in this assembly can create the collection, and each collection is tied to one
        /// AggregationInstance parent.
        /// </summary>
        internal AggregationInstanceDimensionCollection(AggregationInstance parent) : base(parent) { }

        /// <summary>
        /// Add an object to the collection.
        /// </summary>
        /// <param name="item">The object to add.</param>
        /// <returns>Index of the object added.</returns>
        public int Add(AggregationInstanceDimension item)
        {
            return base.Add(item);
        }

        /// <summary>
        /// Add an object to the collection.
        /// </summary>
        /// <param name="cubeDimensionId">The object to add.</param>
        /// <returns>The AggregationInstanceDimension item added.</returns>
        public AggregationInstanceDimension Add(string cubeDimensionId)
        {
            // Built through the ID constructor, so the ID is trimmed and the object is not yet
            // owned when handed to base.Add. The index base.Add returns is dropped in favour of
            // the new item.
            AggregationInstanceDimension obj = new AggregationInstanceDimension(cubeDimensionId);
            base.Add(obj);
            return obj;
        }

        /// <summary>
        /// Determine if the collection contains an object.
        /// </summary>
        /// <param name="item">The object to check for.</param>
        /// <returns>True if the object is contained in the collection.</returns>
        public bool Contains(AggregationInstanceDimension item)
        {
            return base.Contains(item);
        }

        /// <summary>
        /// Determine if the collection contains an object.
        /// </summary>
        /// <param name="cubeDimensionId">The object to check for.</param>
        /// <returns>True if the object is contained in the collection.</returns>
        public bool Contains(string cubeDimensionId)
        {
            return base.Contains(cubeDimensionId);
        }

        /// <summary>
        /// Find an object from the collection with the given keys values.
        /// </summary>
        /// <param name="cubeDimensionId">The keys values of the item to find.</param>
        /// <returns>The first object in the collection with given key values.
        /// Returns null if object was not found.</returns>
        public AggregationInstanceDimension Find(string cubeDimensionId)
        {
            // Passes false and null to GetItem where the string indexer passes true and the
            // property name. The contract of this method is null on a miss.
            return (AggregationInstanceDimension)base.GetItem(cubeDimensionId, false, null);
        }


        /// <summary>
        /// Determine the index of an object in the collection.
        /// </summary>
        /// <param name="item">The object to locate.</param>
        /// <returns>The zero-based index of the object. If not contained, returns -1.</returns>
        public int IndexOf(AggregationInstanceDimension item)
        {
            return base.IndexOf(item);
        }

        /// <summary>
        /// Determine the index of an object in the collection.
        /// </summary>
        /// <param name="cubeDimensionId">The object to locate.</param>
        /// <returns>The zero-based index of the object. If not contained, returns -1.</returns>
        public int IndexOf(string cubeDimensionId)
        {
            return base.IndexOf(cubeDimensionId);
        }


        /// <summary>
        /// Insert an object into the collection at a specific index.
        /// </summary>
        /// <param name="index">The index of the object to insert.</param>
        /// <param name="item">The object to insert.</param>
        public void Insert(int index, AggregationInstanceDimension item)
        {
            // No range check here, so index validation is left to the base collection.
            base.Insert(index,item);
        }


        /// <summary>
        /// Insert an object into the collection at a specific index.
        /// </summary>
        /// <param name="index">The index of the object to insert.</param>
        /// <param name="cubeDimensionId">The object to insert.</param>
        /// <returns>The AggregationInstanceDimension item added.</returns>
        public AggregationInstanceDimension Insert(int index, string cubeDimensionId)
        {
            // The range is checked before the object is built, so a bad index creates nothing.
            // Index == Count is allowed and appends. For example, with 3 items, indices 0 to 3 are
            // valid, while -1 or 4 throw.
            if (index < 0 || index > Count)
                throw new ArgumentOutOfRangeException("index", index, Microsoft.AnalysisServices.SR.Collections_IndexOutOfRangeException);
            AggregationInstanceDimension obj = new AggregationInstanceDimension(cubeDimensionId);
            base.Insert(index, obj);
            return obj;
        }


        /// <summary>
        /// Move an object to a specified index.
        /// </summary>
        /// <param name="item">The object to move.</param>
        /// <param name="toIndex">The index to move to.</param>
        public void Move(AggregationInstanceDimension item, int toIndex) { base.Move(item, toIndex); }
        /// <summary>
        /// Move an object to a specified index.
        /// </summary>
        /// <param name="fromIndex">The index of the object to move.</param>
        /// <param name="toIndex">The index to move to.</param>
        public AggregationInstanceDimension Move(int fromIndex, int toIndex) { return (AggregationInstanceDimension)base.Move(fromIndex, toIndex); }
        /// <summary>
        /// Move an object to a specified index.
        /// </summary>
        /// <param name="cubeDimensionId">The objecst key value to move.</param>
        /// <param name="toIndex">The index to move to.</param>
        public AggregationInstanceDimension Move(string cubeDimensionId, int toIndex) { return (AggregationInstanceDimension)base.Move(cubeDimensionId, toIndex); }


        /// <summary>
        /// Remove an object from the collection.
        /// </summary>
        /// <param name="item">The object to remove.</param>
        /// <exception cref="System.InvalidOperationException">If object is used by the server.</exception>
        /// <remarks>If object is owned internally by an object then this method will fail.</remarks>
        public void Remove(AggregationInstanceDimension item) { base.Remove(item, true); }
        /// <summary>
        /// Remove an object from the collection.
        /// </summary>
        /// <param name="cubeDimensionId">The object to remove.</param>
        /// <exception cref="System.InvalidOperationException">If object is used by the server.</exception>
        /// <remarks>If object is owned internally by an object then this method will fail.</remarks>
        public void Remove(string cubeDimensionId) { base.Remove(cubeDimensionId, true); }


        /// <summary>
        /// Remove an object from the collection.
        /// </summary>
        /// <param name="item">The object to remove.</param>
        /// <param name="cleanUp">If set to true will remove the object from any object referencing it.</param>
        /// <exception cref="System.InvalidOperationException">If object is used and cleanUp is set to false.</exception>
        /// <exception cref="System.InvalidOperationException">If object is owned internally by an object and cleanUp is true.</exception>
        public void Remove(AggregationInstanceDimension item, bool cleanUp) { base.Remove(item, cleanUp); }
        /// <summary>
        /// Remove an object from the collection.
        /// </summary>
        /// <param name="cubeDimensionId">The object to remove.</param>
        /// <param name="cleanUp">If set to true will remove the object from any object referencing it.</param>
        /// <exception cref="System.InvalidOperationException">If object is used and cleanUp is set to false.</exception>
        /// <exception cref="System.InvalidOperationException">If object is owned internally by an object and cleanUp is true.</exception>
        public void Remove(string cubeDimensionId, bool cleanUp) { base.Remove(cubeDimensionId, cleanUp); }
        /// <summary>
        /// Read-only, so items are placed only through Add, Insert, Move and Remove.
        /// </summary>
        public AggregationInstanceDimension this[int index]
        {
            get { return (AggregationInstanceDimension)base[index]; }
        }
        public AggregationInstanceDimension this[string cubeDimensionId]
        {
            // Use Find instead when a missing ID is an expected case.
            get { return (AggregationInstanceDimension)base.GetItem(cubeDimensionId, true, "CubeDimensionID"); }
        }
        /// <summary>
        /// internal
        /// </summary>
        protected override Type ItemsType
        {
            get
            {
                // Reports the item type the base collection works with. Keep it in step with the
                // typed members above.
                return typeof(AggregationInstanceDimension);
            }
        }
    }
    // End of AggregationInstanceDimensionCollection
}
