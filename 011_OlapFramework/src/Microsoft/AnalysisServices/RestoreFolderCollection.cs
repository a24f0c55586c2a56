using System;
using System.Collections;
using System.Runtime.InteropServices;

namespace Microsoft.AnalysisServices
{
    /// <summary>
    /// Represents a collection of RestoreFolder objects used by the RestoreCommand object.
    /// </summary>
    [Guid("2B6F1632-9B68-4f78-B56E-1E359681ABEF")]
    public sealed class RestoreFolderCollection : ICollection, IList
    {
        // Private members
        private ArrayList items = new ArrayList();

        /// <summary>
        /// Constructs an empty collection.
        /// </summary>
        public RestoreFolderCollection()
        {
        }

        /// <summary>
        /// Adds an item to the collection.
        /// </summary>
        /// <returns>The index where the item was added.</returns>
        public int Add(RestoreFolder item)
        {
            // Duplicates are found with ArrayList.Contains. RestoreFolder does not override
            // Equals, so this compares references, and two objects holding the same folders may
            // both be added.
            if (item == null) throw new ArgumentNullException("item", SR.Collections_CannotAddANullItem);
            if (items.Contains(item)) throw new ArgumentException(SR.Collections_ItemAlreadyExists, "item");
            return items.Add(item);
        }

        /// <summary>
        /// Adds a range of items to the collection.
        /// </summary>
        /// <param name="items">The items to add to the collection.</param>
        public void AddRange(ICollection items)
        {
            if (items == null) throw new ArgumentNullException("items");
            // Each element is cast to RestoreFolder, so an element of another type throws
            // InvalidCastException. A null element throws from Add. Items added before the failure
            // remain.
            foreach (RestoreFolder item in items)
            {
                Add(item);
            }
        }

        /// <summary>
        /// Removes all items from the collection.
        /// </summary>
        public void Clear()
        {
            // Items carry no owner link, so clearing only drops the references.
            items.Clear();
        }

        /// <summary>
        /// Determines whether the collection contains a specific item.
        /// </summary>
        /// <param name="item">The item to search for in the collection.</param>
        /// <returns>True if the collection contains the item.</returns>
        public bool Contains(RestoreFolder item)
        {
            return item == null ? false : items.Contains(item);
        }

        /// <summary>
        /// Copies the entire collection to a compatible one-dimensional array, starting at the specified
        /// index in the target array.
        /// </summary>
        public void CopyTo(Array array, int index)
        {
            items.CopyTo(array, index);
        }

        /// <summary>
        /// Gets the index in the collection of a specific value.
        /// </summary>
        public int IndexOf(RestoreFolder item)
        {
            return item == null ? -1 : items.IndexOf(item);
        }

        /// <summary>
        /// Inserts an item to the collection at the specified index.
        /// </summary>
        /// <param name="index">The zero-based index at which item should be inserted.</param>
        /// <param name="item">The item to insert into the collection.</param>
        public void Insert(int index, RestoreFolder item)
        {
            if (item == null) throw new ArgumentNullException("item", SR.Collections_CannotAddANullItem);
            if (items.Contains(item)) throw new ArgumentException(SR.Collections_ItemAlreadyExists, "item");
            // An index below zero or above Count throws ArgumentOutOfRangeException from the list.
            items.Insert(index, item);
        }

        /// <summary>
        /// Removes the first occurrence of a specific object from the collection.
        /// </summary>
        public void Remove(RestoreFolder item)
        {
            // A null or absent item is silently ignored.
            if (item != null) items.Remove(item);
        }

        /// <summary>
        /// Removes the item at the specified index from the collection.
        /// </summary>
        /// <param name="index">The zero-based index of the item to remove.</param>
        public void RemoveAt(int index)
        {
            // An out-of-range index throws ArgumentOutOfRangeException.
            items.RemoveAt(index);
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return items.GetEnumerator();
        }

        /// <summary>
        /// Applies the same null and duplicate checks as the typed Add, plus a type check.
        /// </summary>
        int IList.Add(object value)
        {
            if (value == null) throw new ArgumentNullException("value", SR.Collections_CannotAddANullItem);
            if (!(value is RestoreFolder)) throw new ArgumentException(SR.Collections_AddingObjectOfInvalidType(value.GetType().Name), "value");
            if (items.Contains(value)) throw new ArgumentException(SR.Collections_ItemAlreadyExists, "value");
            return items.Add(value);
        }

        bool IList.Contains(object value)
        {
            // Null or objects of other types return false instead of throwing.
            if (value == null || !(value is RestoreFolder)) return false;
            return items.Contains(value);
        }

        int IList.IndexOf(object value)
        {
            if (value == null || !(value is RestoreFolder)) return -1;
            return items.IndexOf(value);
        }

        void IList.Insert(int index, object value)
        {
            if (value == null) throw new ArgumentNullException("value", SR.Collections_CannotAddANullItem);
            if (!(value is RestoreFolder)) throw new ArgumentException(SR.Collections_AddingObjectOfInvalidType(value.GetType().Name), "value");
            if (items.Contains(value)) throw new ArgumentException(SR.Collections_ItemAlreadyExists, "value");
            items.Insert(index, value);
        }

        void IList.Remove(object value)
        {
            // Null or objects of other types are ignored, matching the typed Remove.
            if (value == null || !(value is RestoreFolder)) return;
            items.Remove(value);
        }

        /// <summary>
        /// Gets the number of items contained in the collection.
        /// </summary>
        public int Count
        {
            get { return items.Count; }
        }

        /// <summary>
        /// Gets or sets the item at the specified index.
        /// </summary>
        public RestoreFolder this[int index]
        {
            get { return (RestoreFolder)items[index]; }
            set
            {
                if (value == null) throw new ArgumentNullException("value", SR.Collections_CannotAddANullItem);
                // Replaces the entry at the index. Null is rejected, and an out-of-range index
                // throws from the list.
                items[index] = value;
            }
        }

        bool ICollection.IsSynchronized
        {
            get { return false; }
        }

        object ICollection.SyncRoot
        {
            get { return this; }
        }
		
        bool IList.IsFixedSize
        {
            get { return false; }
        }

        bool IList.IsReadOnly
        {
            get { return false; }
        }
		
        object IList.this[int index]
        {
            get { return items[index]; }
            set
            {
                if (value == null) throw new ArgumentNullException("value", SR.Collections_CannotAddANullItem);
                // The type check keeps the typed indexer's cast valid for every stored entry.
                if (!(value is RestoreFolder)) throw new ArgumentException(SR.Collections_AddingObjectOfInvalidType(value.GetType().Name), "value");
                items[index] = value;
            }
        }
    }
}
