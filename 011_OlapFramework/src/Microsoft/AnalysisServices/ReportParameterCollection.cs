using System;
using System.Collections;
using System.Runtime.InteropServices;
using System.Globalization;

namespace Microsoft.AnalysisServices
{
    /// <summary>
    /// Represents a collection of ReportParameter objects.
    /// </summary>
    [Guid("EE87FC61-B507-4499-8DAF-F21EDA680E6C")]
    public sealed class ReportParameterCollection : ICollection, IList
    {
        // Private members
        private ArrayList items = new ArrayList();

        /// <summary>
        /// Constructs an empty collection.
        /// </summary>
        public ReportParameterCollection()
        {
        }

        /// <summary>
        /// Adds an object to the collection.
        /// </summary>
        /// <returns>The location where the objects was added.</returns>
        public int Add(ReportParameter item)
        {
            // Appends at Count, which Insert accepts as its upper bound. Returns the index of the
            // new item.
            int index = Count;
            Insert(index, item);
            return index;
        }

        /// <summary>
        /// Adds a new object to the collection and initializes it.
        /// </summary>
        /// <returns>The new object.</returns>
        public ReportParameter Add(string name, string value)
        {
            // A null name is rejected before a parameter is built.
            if (name == null) throw new ArgumentNullException("name");
            ReportParameter temp = new ReportParameter(name, value);
            Add(temp);
            return temp;
        }

        /// <summary>
        /// Removes all objects from the collection.
        /// </summary>
        public void Clear()
        {
            // Owner links are cleared before the list is emptied, so the removed parameters can be
            // renamed or added elsewhere.
            for (int i = 0, n = items.Count; i < n; i++)
            {
                this[i].owningCollection = null;
            }
            items.Clear();
        }

        /// <summary>
        /// Determines wheter the collection has a specific object.
        /// </summary>
        public bool Contains(ReportParameter item)
        {
            // Membership is decided by the owner reference, with no list search.
            return item == null ? false : item.owningCollection == this;
        }

        /// <summary>
        /// Determines wheter the collection has an object with the specified name.
        /// </summary>
        public bool Contains(string name)
        {
            // Matches names trimmed and case-insensitively.
            return IndexOf(name) != -1;
        }

        /// <summary>
        /// Copies the content of the collection to another collection.
        /// </summary>
        /// <param name="col">A ReportParameterCollection object where the items will be copied.</param>
        public void CopyTo(ReportParameterCollection col)
        {
            if (col == null) throw new ArgumentNullException("col");
            // Copying onto itself is skipped. Otherwise Clear would empty this collection before
            // the loop reads it.
            if (col != this)
            {
                col.Clear();
                for (int i = 0, n = items.Count; i < n; i++)
                {
                    // Clones are inserted because a parameter can belong to only one collection at
                    // a time. The originals stay here.
                    col.Insert(i, this[i].Clone());
                }
            }
        }

        /// <summary>
        /// Copies the contents of the ReportParameter collection to an array.
        /// </summary>
        public void CopyTo(Array array, int index)
        {
            items.CopyTo(array, index);
        }

        /// <summary>
        /// Finds the a ReportParameter object with the specified name.
        /// </summary>
        /// <returns>The item or null if it is not found.</returns>
        public ReportParameter Find(string name)
        {
            int index = IndexOf(name);
            return index != -1 ? (ReportParameter)items[index] : null;
        }

        /// <summary>
        /// Gets the location of the specified ReportParameter.
        /// </summary>
        /// <returns>The index of the object, or -1 the object is not
        /// referenced by this collection.</returns>
        public int IndexOf(ReportParameter item)
        {
            return item != null && item.owningCollection == this ? items.IndexOf(item) : -1;
        }

        /// <summary>
        /// Gets the location in the collection of at the ReportParameter object with a specified name.
        /// </summary>
        /// <returns>
        /// The index in the collection of the object with the specified name.
        /// If there is no object with such name, a -1 is returned.
        /// </returns>
        public int IndexOf(string name)
        {
            // Both sides are trimmed and compared ignoring case with the invariant culture, so "
            // Year" finds "year". A null name returns -1.
            name = Utils.Trim(name);
            if (name != null)
            {
                for (int i = 0, n = items.Count; i < n; i++)
                {
                    if (string.Compare(Utils.Trim(((ReportParameter)items[i]).Name), name, true, CultureInfo.InvariantCulture) == 0)
                    {
                        return i;
                    }
                }
            }
            return -1;
        }

        /// <summary>
        /// Inserts an ReportParameter object into the collection at the specified index.
        /// </summary>
        public void Insert(int index, ReportParameter item)
        {
            // Every check runs before anything is modified, so a rejected insert leaves both the
            // item and the collection unchanged. Index may equal Count, which appends.
            if (index < 0 || index > items.Count) throw new ArgumentOutOfRangeException("index", index, SR.Collections_IndexOutOfRangeException);
            if (item == null) throw new ArgumentNullException("item", SR.Collections_CannotAddANullItem);
            // An item already in this collection gets a different error from one owned by another
            // collection.
            if (item.owningCollection == this)
            {
                throw new InvalidOperationException(SR.Collections_ItemIsAlreadyInCollectionException(item.Name, typeof(ReportParameter).Name, typeof(ReportParameterCollection).Name));
            }
            if (item.owningCollection != null)
            {
                throw new InvalidOperationException(SR.Collections_ItemIsAlreadyInAnotherCollection(typeof(ReportParameter).Name, typeof(ReportParameterCollection).Name));
            }
            if (item.Name == null) throw new ArgumentException(SR.ValueIsRequired("Name"), "item");
            // Names are unique without regard to case or surrounding spaces, following
            // IndexOf(string).
            if (Contains(item.Name)) throw new InvalidOperationException(SR.Collections_NameIsNotUnique(item.Name, typeof(ReportParameter).Name));
            items.Insert(index, item);
            // The owner is set only after the list insert succeeds.
            item.owningCollection = this;
        }

        /// <summary>
        /// Adds a new ReportParameter object to the collection at the specified index and initializes it.
        /// </summary>
        public ReportParameter Insert(int index, string name, string value)
        {
            // The index is validated before a new parameter is created.
            if (index < 0 || index > items.Count) throw new ArgumentOutOfRangeException("index", index, SR.Collections_IndexOutOfRangeException);
            if (name == null) throw new ArgumentNullException("name");
            ReportParameter temp = new ReportParameter(name, value);
            Insert(index, temp);
            return temp;
        }

        /// <summary>
        /// Removes the specified ReportParameter from the collection.
        /// </summary>
        public void Remove(ReportParameter item)
        {
            if (item == null) throw new ArgumentNullException("item", SR.Collections_RemoveNullObject(typeof(ReportParameterCollection).Name));
            // Searches by reference. An absent item throws, unlike Remove(string), which ignores
            // unknown names.
            int index = items.IndexOf(item);
            if (index == -1) throw new ArgumentException(SR.Collections_RemoveInexistentObject(typeof(ReportParameterCollection).Name), "item");
            items.RemoveAt(index);
            item.owningCollection = null;
        }

        /// <summary>
        /// Removes the ReportParameter from the collection that has the specified name.
        /// </summary>
        public void Remove(string name)
        {
            int index = IndexOf(name);
            // An unknown or null name is ignored.
            if (index != -1) RemoveAt(index);
        }

        /// <summary>
        /// Removes the ReportParameter at the specified index from the collection.
        /// </summary>
        public void RemoveAt(int index)
        {
            // An out-of-range index throws on the read, before the owner is cleared or anything is
            // removed.
            ArrayList items = this.items;
            ((ReportParameter)items[index]).owningCollection = null;
            items.RemoveAt(index);
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return items.GetEnumerator();
        }

        int IList.Add(object value)
        {
            if (value == null) throw new ArgumentNullException("value", SR.Collections_CannotAddANullItem);
            ReportParameter item = value as ReportParameter;
            // Objects of other types are rejected rather than stored.
            if (item == null) throw new ArgumentException(SR.Collections_AddingObjectOfInvalidType(value.GetType().Name), "value");
            return Add(item);
        }

        bool IList.Contains(object value)
        {
            ReportParameter item = value as ReportParameter;
            // Objects of other types are reported absent rather than throwing.
            return item == null ? false : Contains(item);
        }

        int IList.IndexOf(object value)
        {
            ReportParameter item = value as ReportParameter;
            return item == null ? -1 : IndexOf(item);
        }

        void IList.Insert(int index, object value)
        {
            if (value == null) throw new ArgumentNullException("value", SR.Collections_CannotAddANullItem);
            ReportParameter item = value as ReportParameter;
            if (item == null) throw new ArgumentException(SR.Collections_AddingObjectOfInvalidType(value.GetType().Name), "value");
            Insert(index, item);
        }

        void IList.Remove(object value)
        {
            if (value == null) throw new ArgumentNullException("value", SR.Collections_RemoveNullObject(typeof(ReportParameterCollection).Name));
            ReportParameter item = value as ReportParameter;
            if (item == null) throw new ArgumentException(SR.Collections_RemoveObjectOfInvalidType(typeof(ReportParameterCollection).Name, value.GetType().Name));
            Remove(item);
        }
        
        /// <summary>
        /// Gets the number of items in the collection.
        /// </summary>
        public int Count
        {
            get { return items.Count; }
        }

        /// <summary>
        /// Gets a ReportParameter object using its name from the collection.
        /// </summary>
        public ReportParameter this[string name]
        {
            get
            {
                int index = IndexOf(name);
                // A missing name throws here, whereas Find returns null.
                if (index == -1) throw Utils.CreateItemNotFoundException(name, "Name", typeof(ReportParameter).Name);
                return (ReportParameter)items[index];
            }
        }

        /// <summary>
        /// Gets a ReportParameter object using its position from the collection.
        /// </summary>
        public ReportParameter this[int index]
        {
            get
            {
                return (ReportParameter)items[index];
            }
        }

        bool ICollection.IsSynchronized
        {
            // No internal locking. Callers that share the collection lock on SyncRoot, which is
            // the collection itself.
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
                // Replacing by index is refused. Items change only through Insert and Remove,
                // which maintain owner links and unique names.
                throw new InvalidOperationException(SR.Collections_CannotSetItems(typeof(ReportParameterCollection).Name));
            }
        }
    }
}
