using System;
using System.Runtime.InteropServices;

namespace Microsoft.AnalysisServices
{
    /// <summary>
    /// A collection of CalculationProperty objects keyed by their calculation reference.
    /// </summary>
    [Guid("4CE8C8E9-D1CA-4286-B480-FC39CA60085D")]
    public sealed class CalculationPropertyCollection : ModelComponentCollection
    {
        /// <summary>
        /// Only an MdxScript can create this collection. Items are keyed by their calculation
        /// reference, which the string overloads below look up.
        /// </summary>
        internal CalculationPropertyCollection(MdxScript parent) : base(parent) { }

        /// <summary>
        /// Adds a CalculationProperty to the end of the collection.
        /// </summary>
        /// <param name="item">The CalculationProperty to be added to the end of the collection.</param>
        /// <returns>the zero based index of the location where item was placed in the collection</returns>
        public int Add(CalculationProperty item)
        {
            return base.Add(item);
        }

        /// <summary>
        /// Creates, adds and returns a CalculationProperty at the end of the collection.
        /// </summary>
        /// <param name="calculationReference">The calculation reference of the new CalculationProperty.</param>
        /// <returns>The CalculationProperty that was added.</returns>
        public CalculationProperty Add(string calculationReference)
        {
            // The new item is built first and then added. The index returned by base.Add is
            // dropped, and the caller gets the created object instead.
            CalculationProperty calculationProperty = new CalculationProperty(calculationReference);
            base.Add(calculationProperty);
            return calculationProperty;
        }

        /// <summary>
        /// Determines whether a specific CalculationProperty is contained in the collection.
        /// </summary>
        /// <param name="item">The CalculationProperty to locate in the collection.</param>
        /// <returns>true if item is found in the collection; otherwise, false.</returns>
        public new bool Contains(CalculationProperty item)
        {
            // Hides the untyped base member to give a strongly typed signature. The behaviour is
            // exactly the base's, as it is for the other new members here.
            return base.Contains(item);
        }

        /// <summary>
        /// Determines whether a CalculationProperty with the given calculation reference is contained in the collection.
        /// </summary>
        /// <param name="calculationReference">The calculation reference to locate in the collection.</param>
        /// <returns>true if found in the collection; otherwise, false.</returns>
        public new bool Contains(string calculationReference)
        {
            return base.Contains(calculationReference);
        }

        /// <summary>
        /// Searches for the CalculationProperty with the given calculation reference.
        /// </summary>
        /// <param name="calculationReference">The calculation reference to locate in the collection.</param>
        /// <returns>The CalculationProperty if found, <see langword="null"/> if not found.</returns>
        public CalculationProperty Find(string calculationReference)
        {
            // False makes GetItem return null for a missing reference instead of throwing. The
            // string indexer passes true, so the two differ on a missing key.
            return (CalculationProperty) GetItem(calculationReference, false, null);
        }

        /// <summary>
        /// Searches for the specified item and returns the zero-based index of the first occurrence within.
        /// </summary>
        /// <param name="item">The CalculationProperty to locate in the collection.</param>
        /// <returns>The zero-based index of item in the collection if found; otherwise, -1.</returns>
        public new int IndexOf(CalculationProperty item)
        {
            return base.IndexOf(item);
        }

        /// <summary>
        /// Searches for the CalculationProperty with the given calculation reference and returns its zero-based index.
        /// </summary>
        /// <param name="calculationReference">The calculation reference to locate in the collection.</param>
        /// <returns>The zero-based index if found; otherwise, -1.</returns>
        public new int IndexOf(string calculationReference)
        {
            return base.IndexOf(calculationReference);
        }

        /// <summary>
        /// Inserts an item to the collection at the specified index.
        /// </summary>
        /// <param name="index">The zero-based index at which value should be inserted.</param>
        /// <param name="item">The CalculationProperty to insert.</param>
        public new void Insert(int index, CalculationProperty item)
        {
            base.Insert(index, item);
        }

        /// <summary>
        /// Creates and inserts a CalculationProperty at the specified index.
        /// </summary>
        /// <param name="index">The zero-based index at which value should be inserted.</param>
        /// <param name="calculationReference">The calculation reference of the new CalculationProperty.</param>
        /// <returns>The CalculationProperty that was inserted.</returns>
        public CalculationProperty Insert(int index, string calculationReference)
        {
            // The bounds are checked before the CalculationProperty is built, so a bad index
            // throws without creating an object. Count itself is allowed and appends: with 3
            // items, index 3 is valid and 4 throws.
            if (index < 0 || index > Count)
                throw new ArgumentOutOfRangeException("index", index, SR.Collections_IndexOutOfRangeException);

            CalculationProperty calculationProperty = new CalculationProperty(calculationReference);
            base.Insert(index, calculationProperty);
            return calculationProperty;
        }

        /// <summary>
        /// Moves the specified CalculationProperty to a new location within the collection.
        /// </summary>
        /// <param name="item">The CalculationProperty to be moved within the collection</param>
        /// <param name="toIndex">The destination zero based index.</param>
        public new void Move(CalculationProperty item, int toIndex)
        {
            base.Move(item, toIndex);
        }

        /// <summary>
        /// Moves the CalculationProperty at the specified location in the collection to a new location
        /// </summary>
        /// <param name="fromIndex">The index of the CalculationProperty to move</param>
        /// <param name="toIndex">The destination zero based index.</param>
        /// <returns>The object that was moved</returns>
        public new CalculationProperty Move(int fromIndex, int toIndex)
        {
            // The base returns the moved item untyped. The cast relies on the collection holding
            // only CalculationProperty items, as ItemsType declares.
            return (CalculationProperty) base.Move(fromIndex, toIndex);
        }

        /// <summary>
        /// Moves the CalculationProperty with the given calculation reference to a new location within the collection.
        /// </summary>
        /// <param name="calculationReference">The calculation reference of the CalculationProperty to move.</param>
        /// <param name="toIndex">The destination zero based index.</param>
        /// <returns>The object that was moved</returns>
        public new CalculationProperty Move(string calculationReference, int toIndex)
        {
            return (CalculationProperty) base.Move(calculationReference, toIndex);
        }

        /// <summary>
        /// Removes the specified CalculationProperty from the collection.
        /// </summary>
        /// <param name="item">The CalculationProperty to be removed</param>
        public new void Remove(CalculationProperty item)
        {
            // Single-argument removal always asks for clean-up of dependent referenced objects.
            // Use the two-argument overload to skip it.
            base.Remove(item, true);
        }

        /// <summary>
        /// Removes the CalculationProperty with the given calculation reference from the collection.
        /// </summary>
        /// <param name="calculationReference">The calculation reference of the CalculationProperty to remove.</param>
        public new void Remove(string calculationReference)
        {
            // Same as above: removal by reference always requests clean-up.
            base.Remove(calculationReference, true);
        }

        /// <summary>
        /// Removes the specified CalculationProperty from the collection.
        /// </summary>
        /// <param name="item">The CalculationProperty to be removed.</param>
        /// <param name="cleanUp">Whether to clean up dependent referenced objects upon object removal from a collection.</param>
        public new void Remove(CalculationProperty item, bool cleanUp)
        {
            base.Remove(item, cleanUp);
        }

        /// <summary>
        /// Removes the CalculationProperty with the given calculation reference from the collection.
        /// </summary>
        /// <param name="calculationReference">The calculation reference of the CalculationProperty to remove.</param>
        /// <param name="cleanUp">Whether to clean up dependent referenced objects upon object removal from a collection.</param>
        public new void Remove(string calculationReference, bool cleanUp)
        {
            base.Remove(calculationReference, cleanUp);
        }

        #region Properties

        /// <summary>
        /// Gets the CalculationProperty at the specified index.
        /// </summary>
        new public CalculationProperty this[int index]
        {
            get
            {
                return (CalculationProperty) base[index];
            }
        }

        /// <summary>
        /// Gets the CalculationProperty with the given calculation reference.
        /// </summary>
        public CalculationProperty this[string calculationReference]
        {
            get
            {
                // True makes a missing reference an error rather than a null result.
                // "CalculationReference" is passed as the name of the key property.
                return (CalculationProperty) GetItem(calculationReference, true, "CalculationReference");
            }
        }

        /// <summary>
        /// Declares the item type for the base collection. It must agree with the casts in the
        /// typed accessors above.
        /// </summary>
        protected override Type ItemsType
        {
            get
            {
                return typeof(CalculationProperty);
            }
        }
        #endregion
    }
}
