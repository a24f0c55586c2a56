#region Using directives

using System;
using System.Runtime.InteropServices;

#endregion

namespace Microsoft.AnalysisServices
{
    /// <summary>Represents a collection of dimension attributes.</summary>
    [Guid("F18562C1-AFF5-4c09-B53A-CD360661BA16")]
    public sealed class AggregationInstanceAttributeCollection : ModelComponentCollection
    {
        /// <summary>
        /// Internal so only this assembly creates the collection, always bound to the
        /// AggregationInstanceDimension passed as parent.
        /// </summary>
        internal AggregationInstanceAttributeCollection(AggregationInstanceDimension parent) : base(parent)
        {
        }

        /// <summary>Adds the specified <see cref="AggregationInstanceAttribute"/> to the collection.</summary>
        /// <param name="item">The <see cref="AggregationInstanceAttribute"/> to add. May not be <b>null</b>.</param>
        /// <returns>The index of the added <see cref="AggregationInstanceAttribute"/>.</returns>
        public int Add(AggregationInstanceAttribute item)
        {
            // Returns the position the base assigns; checks on the item itself are left to the
            // base Add.
            return base.Add(item);
        }

        /// <summary>Adds a new <see cref="AggregationInstanceAttribute"/> by specifying its key property.</summary>
        /// <param name="attributeId">The <see cref="AggregationInstanceAttribute"/> key. May not be <b>null</b>.</param>
        /// <returns>The new <see cref="AggregationInstanceAttribute"/>.</returns>
        public AggregationInstanceAttribute Add(string attributeId)
        {
            // The AggregationInstanceAttribute constructor trims the ID before the item is added,
            // so the stored key may differ from attributeId. Returns the item rather than its
            // index; if Add throws, nothing is returned.
            AggregationInstanceAttribute item = new AggregationInstanceAttribute(attributeId);
            Add(item);
            return item;
        }

        /// <summary>Invokes the <see cref="ModelComponentCollection.Contains(IModelComponent)"/>.</summary>
        public bool Contains(AggregationInstanceAttribute item)
        {
            return base.Contains(item);
        }

        /// <summary>Invokes the <see cref="ModelComponentCollection.Contains(String)"/>.</summary>
        public bool Contains(string attributeId)
        {
            return base.Contains(attributeId);
        }

        /// <summary>Returns the <see cref="AggregationInstanceAttribute"/> whose key properties have the specified value or <b>null</b> if not found.</summary>
        public AggregationInstanceAttribute Find(string attributeId)
        {
            // Passing false makes a missing ID return null; the string indexer passes true and
            // throws. No property name is passed since nothing is reported.
            return (AggregationInstanceAttribute) base.GetItem(attributeId, false, null);
        }

        /// <summary>Invokes the <see cref="ModelComponentCollection.IndexOf(IModelComponent)"/>.</summary>
        public int IndexOf(AggregationInstanceAttribute item)
        {
            return base.IndexOf(item);
        }

        /// <summary>Invokes the <see cref="ModelComponentCollection.IndexOf(String)"/>.</summary>
        public int IndexOf(string attributeId)
        {
            return base.IndexOf(attributeId);
        }

        /// <summary>Inserts the specified <see cref="AggregationInstanceAttribute"/> to the collection at the specified index.</summary>
        /// <param name="index">The index where the <see cref="AggregationInstanceAttribute"/> should be inserted. Must be between 0 and <see cref="ModelComponentCollection.Count"/>, inclusive.</param>
        /// <param name="item">The <see cref="AggregationInstanceAttribute"/> to insert. May not be <b>null</b>.</param>
        public void Insert(int index, AggregationInstanceAttribute item)
        {
            base.Insert(index, item);
        }

        /// <summary>Inserts a new <see cref="AggregationInstanceAttribute"/> into the collection by specifying its key property.</summary>
        /// <param name="index">The index where the <see cref="AggregationInstanceAttribute"/> should be inserted. Must be between 0 and <see cref="ModelComponentCollection.Count"/>, inclusive.</param>
        /// <param name="attributeId">The <see cref="AggregationInstanceAttribute"/> key. May not be <b>null</b>.</param>
        /// <returns>The new <see cref="AggregationInstanceAttribute"/>.</returns>
        public AggregationInstanceAttribute Insert(int index, string attributeId)
        {
            // Checked before the item is built, so a bad index fails without creating an
            // attribute. The upper bound is inclusive: with 2 items, 0 to 2 are accepted and 2
            // appends.
            if ((index < 0) || (index > Count))
            {
                throw new ArgumentOutOfRangeException("index", index, SR.Collections_IndexOutOfRangeException);
            }

            AggregationInstanceAttribute item = new AggregationInstanceAttribute(attributeId);
            Insert(index, item);
            return item;
        }

        /// <summary>Invokes the <see cref="ModelComponentCollection.Move(IModelComponent,Int32)"/>.</summary>
        public void Move(AggregationInstanceAttribute item, int toIndex)
        {
            base.Move(item, toIndex);
        }

        /// <summary>Moves the <see cref="AggregationInstanceAttribute"/> at the specified index to the specified index position.</summary>
        /// <param name="fromIndex">The index of the <see cref="AggregationInstanceAttribute"/> to move. Must be between 0 and <see cref="ModelComponentCollection.Count"/>, exclusive.</param>
        /// <param name="toIndex">The destination index of the <see cref="AggregationInstanceAttribute"/>. Must be between 0 and <see cref="ModelComponentCollection.Count"/>, exclusive.</param>
        /// <returns>The <see cref="AggregationInstanceAttribute"/> that has been moved.</returns>
        public AggregationInstanceAttribute Move(int fromIndex, int toIndex)
        {
            // The cast assumes every item is an AggregationInstanceAttribute, the type reported by
            // ItemsType.
            return (AggregationInstanceAttribute) base.Move(fromIndex, toIndex);
        }

        /// <summary>Moves the <see cref="AggregationInstanceAttribute"/> whose key properties have the specified value to the specified index position.</summary>
        /// <param name="attributeId">The <see cref="AggregationInstanceAttribute"/> key. May not be <b>null</b>.</param>
        /// <param name="toIndex">The destination index of the <see cref="AggregationInstanceAttribute"/>. Must be between 0 and <see cref="ModelComponentCollection.Count"/>, exclusive.</param>
        /// <returns>The <see cref="AggregationInstanceAttribute"/> that has been moved.</returns>
        public AggregationInstanceAttribute Move(string attributeId, int toIndex)
        {
            return (AggregationInstanceAttribute) base.Move(attributeId, toIndex);
        }

        /// <summary>Invokes the <see cref="ModelComponentCollection.Remove(IModelComponent,Boolean)"/> with clean-up.</summary>
        public void Remove(AggregationInstanceAttribute item)
        {
            // The single-argument overloads always clean up; use the two-argument form to remove
            // without it.
            base.Remove(item, true);
        }

        /// <summary>Invokes the <see cref="ModelComponentCollection.Remove(String,Boolean)"/> with clean-up.</summary>
        public void Remove(string attributeId)
        {
            base.Remove(attributeId, true);
        }

        /// <summary>Invokes the <see cref="ModelComponentCollection.Remove(IModelComponent,Boolean)"/>.</summary>
        public void Remove(AggregationInstanceAttribute item, bool cleanUp)
        {
            base.Remove(item, cleanUp);
        }

        /// <summary>Invokes the <see cref="ModelComponentCollection.Remove(String,Boolean)"/>.</summary>
        public void Remove(string attributeId, bool cleanUp)
        {
            base.Remove(attributeId, cleanUp);
        }

        /// <summary>Gets the <see cref="AggregationInstanceAttribute"/> at the specified index.</summary>
        /// <param name="index">The index of the <see cref="AggregationInstanceAttribute"/> to retrieve. Must be between 0 and <see cref="ModelComponentCollection.Count"/>, exclusive.</param>
        public AggregationInstanceAttribute this[int index]
        {
            get
            {
                return (AggregationInstanceAttribute) base[index];
            }
        }

        /// <summary>Gets the <see cref="AggregationInstanceAttribute"/> whose key properties have the specified value.</summary>
        /// <exception cref="ArgumentOutOfRangeException"><i>attributeId</i> is not present in the collection.</exception>
        public AggregationInstanceAttribute this[string attributeId]
        {
            get
            {
                // Passing true makes a missing ID throw; "AttributeID" names the key property for
                // that failure.
                return (AggregationInstanceAttribute) base.GetItem(attributeId, true, "AttributeID");
            }
        }

        #region Protected members

        /// <summary>
        /// Reports the element type to the base collection; the casts in this class assume it, so
        /// change them together.
        /// </summary>
        protected override Type ItemsType
        {
            get
            {
                return typeof(AggregationInstanceAttribute);
            }
        }

        #endregion
    }

}
