#region Using directives

using System;
using System.Runtime.InteropServices;

#endregion

namespace Microsoft.AnalysisServices
{
    /// <summary>Represents a collection of dimension-grain attribute pairs whose totals can be preaggregated.</summary>
    [Guid("E2A71693-5E01-4ed7-A763-9F53131D603F")]
    public sealed class AggregationDimensionCollection : ModelComponentCollection
    {
        /// <summary>
        /// Internal so only this assembly creates the collection, always bound to the Aggregation
        /// passed as parent.
        /// </summary>
        internal AggregationDimensionCollection(Aggregation parent) : base(parent)
        {
        }

        /// <summary>Adds the specified <see cref="AggregationDimension"/> to the collection.</summary>
        /// <param name="item">The <see cref="AggregationDimension"/> to add. May not be <b>null</b>.</param>
        /// <returns>The index of the added <see cref="AggregationDimension"/>.</returns>
        public int Add(AggregationDimension item)
        {
            // Returns the position the base assigns; checks on the item itself are left to the
            // base Add.
            return base.Add(item);
        }

        /// <summary>Adds a new <see cref="AggregationDimension"/> by specifying its key property.</summary>
        /// <param name="cubeDimensionId">The <see cref="AggregationDimension"/> key. May not be <b>null</b>.</param>
        /// <returns>The new <see cref="AggregationDimension"/>.</returns>
        public AggregationDimension Add(string cubeDimensionId)
        {
            // Builds the dimension from its key and returns the item rather than its index, so the
            // caller can fill it in after it joins the collection. If Add throws, the exception
            // propagates and nothing is returned.
            var item = new AggregationDimension(cubeDimensionId);
            Add(item);
            return item;
        }

        /// <summary>Invokes the <see cref="ModelComponentCollection.Contains(IModelComponent)"/>.</summary>
        public bool Contains(AggregationDimension item)
        {
            return base.Contains(item);
        }

        /// <summary>Invokes the <see cref="ModelComponentCollection.Contains(String)"/>.</summary>
        public bool Contains(string cubeDimensionId)
        {
            return base.Contains(cubeDimensionId);
        }

        /// <summary>Returns the <see cref="AggregationDimension"/> whose key properties have the specified value or <b>null</b> if not found.</summary>
        public AggregationDimension Find(string cubeDimensionId)
        {
            // Passing false makes a missing key return null; the string indexer passes true and
            // throws instead. No property name is passed because nothing is reported.
            return (AggregationDimension) base.GetItem(cubeDimensionId, false, null);
        }

        /// <summary>Invokes the <see cref="ModelComponentCollection.IndexOf(IModelComponent)"/>.</summary>
        public int IndexOf(AggregationDimension item)
        {
            return base.IndexOf(item);
        }

        /// <summary>Invokes the <see cref="ModelComponentCollection.IndexOf(String)"/>.</summary>
        public int IndexOf(string cubeDimensionId)
        {
            return base.IndexOf(cubeDimensionId);
        }

        /// <summary>Inserts the specified <see cref="AggregationDimension"/> to the collection at the specified index.</summary>
        /// <param name="index">The index where the <see cref="AggregationDimension"/> should be inserted. Must be between 0 and <see cref="ModelComponentCollection.Count"/>, inclusive.</param>
        /// <param name="item">The <see cref="AggregationDimension"/> to insert. May not be <b>null</b>.</param>
        public void Insert(int index, AggregationDimension item)
        {
            base.Insert(index, item);
        }

        /// <summary>Inserts a new <see cref="AggregationDimension"/> into the collection by specifying its key property.</summary>
        /// <param name="index">The index where the <see cref="AggregationDimension"/> should be inserted. Must be between 0 and <see cref="ModelComponentCollection.Count"/>, inclusive.</param>
        /// <param name="cubeDimensionId">The <see cref="AggregationDimension"/> key. May not be <b>null</b>.</param>
        /// <returns>The new <see cref="AggregationDimension"/>.</returns>
        public AggregationDimension Insert(int index, string cubeDimensionId)
        {
            // Checked here, before the item is constructed, so a bad index fails without creating
            // an AggregationDimension. The upper bound is inclusive: with 3 items, indexes 0 to 3
            // are accepted and 3 appends at the end.
            if ((index < 0) || (index > Count))
            {
                throw new ArgumentOutOfRangeException("index", index, SR.Collections_IndexOutOfRangeException);
            }

            AggregationDimension item = new AggregationDimension(cubeDimensionId);
            Insert(index, item);
            return item;
        }

        /// <summary>Invokes the <see cref="ModelComponentCollection.Move(IModelComponent,Int32)"/>.</summary>
        public void Move(AggregationDimension item, int toIndex)
        {
            base.Move(item, toIndex);
        }

        /// <summary>Moves the <see cref="AggregationDimension"/> at the specified index to the specified index position.</summary>
        /// <param name="fromIndex">The index of the <see cref="AggregationDimension"/> to move. Must be between 0 and <see cref="ModelComponentCollection.Count"/>, exclusive.</param>
        /// <param name="toIndex">The destination index of the <see cref="AggregationDimension"/>. Must be between 0 and <see cref="ModelComponentCollection.Count"/>, exclusive.</param>
        /// <returns>The <see cref="AggregationDimension"/> that has been moved.</returns>
        public AggregationDimension Move(int fromIndex, int toIndex)
        {
            // The cast assumes every item is an AggregationDimension, the type reported by
            // ItemsType.
            return (AggregationDimension) base.Move(fromIndex, toIndex);
        }

        /// <summary>Moves the <see cref="AggregationDimension"/> whose key properties have the specified value to the specified index position.</summary>
        /// <param name="cubeDimensionId">The <see cref="AggregationDimension"/> key. May not be <b>null</b>.</param>
        /// <param name="toIndex">The destination index of the <see cref="AggregationDimension"/>. Must be between 0 and <see cref="ModelComponentCollection.Count"/>, exclusive.</param>
        /// <returns>The <see cref="AggregationDimension"/> that has been moved.</returns>
        public AggregationDimension Move(string cubeDimensionId, int toIndex)
        {
            return (AggregationDimension) base.Move(cubeDimensionId, toIndex);
        }

        /// <summary>Invokes the <see cref="ModelComponentCollection.Remove(IModelComponent,Boolean)"/> with clean-up.</summary>
        public void Remove(AggregationDimension item)
        {
            // The single-argument overloads always clean up; call the two-argument form to remove
            // without clean-up.
            base.Remove(item, true);
        }

        /// <summary>Invokes the <see cref="ModelComponentCollection.Remove(String,Boolean)"/> with clean-up.</summary>
        public void Remove(string cubeDimensionId)
        {
            base.Remove(cubeDimensionId, true);
        }

        /// <summary>Invokes the <see cref="ModelComponentCollection.Remove(IModelComponent,Boolean)"/>.</summary>
        public void Remove(AggregationDimension item, bool cleanUp)
        {
            base.Remove(item, cleanUp);
        }

        /// <summary>Invokes the <see cref="ModelComponentCollection.Remove(String,Boolean)"/>.</summary>
        public void Remove(string cubeDimensionId, bool cleanUp)
        {
            base.Remove(cubeDimensionId, cleanUp);
        }

        /// <summary>Gets the <see cref="AggregationDimension"/> at the specified index.</summary>
        /// <param name="index">The index of the <see cref="AggregationDimension"/> to retrieve. Must be between 0 and <see cref="ModelComponentCollection.Count"/>, exclusive.</param>
        public AggregationDimension this[int index]
        {
            get
            {
                return (AggregationDimension) base[index];
            }
        }

        /// <summary>Gets the <see cref="AggregationDimension"/> whose key properties have the specified value.</summary>
        /// <exception cref="ArgumentOutOfRangeException"><i>cubeDimensionId</i> is not present in the collection.</exception>
        public AggregationDimension this[string cubeDimensionId]
        {
            get
            {
                // Passing true makes a missing key throw; "CubeDimensionID" names the key property
                // for that failure.
                return (AggregationDimension) base.GetItem(cubeDimensionId, true, "CubeDimensionID");
            }
        }

        #region Protected members

        /// <summary>
        /// Reports the element type to the base collection; the casts throughout this class assume
        /// items of this type, so the two must change together.
        /// </summary>
        protected override Type ItemsType
        {
            get
            {
                return typeof(AggregationDimension);
            }
        }

        #endregion
    }

}
