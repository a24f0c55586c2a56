using System;
using System.Collections;
using System.Runtime.InteropServices;

namespace Microsoft.AnalysisServices
{
    /// <summary>
    /// This class captures the collection of individual validation errors that were
    /// created by the Validate member.
    /// </summary>
    [GuidAttribute("287DFF2E-4C90-4907-B235-A7C2CBE0706B")]
    public sealed class ValidationErrorCollection : ICollection, IList
    {
        /// <summary>
        /// Holds only ValidationError references; each entry point keeps null and foreign objects
        /// out.
        /// </summary>
        private ArrayList items = new ArrayList();

        #region IList implementation

        /// <summary>
        /// Constructor for ValidationErrorCollection
        /// </summary>
        public ValidationErrorCollection() {}

        /// <summary>
        /// Adds an individual validation error to the collection.
        /// </summary>
        public int Add(ValidationError item)
        {
            if (item == null) throw new ArgumentNullException("item", SR.Collections_CannotAddANullItem);
            // ValidationError does not override Equals, so this rejects only the same instance
            // added twice; two errors with equal text are both kept. Contains is a linear scan, so
            // adding n errors costs O(n²) comparisons.
            if (items.Contains(item)) throw new ArgumentException(SR.Collections_ItemAlreadyExists, "item");
            return items.Add(item);
        }

        /// <summary>
        /// Adds an individual validation error to the collection
        /// </summary>
        public int Add(IModelComponent source, string error)
        {
            // A fresh instance cannot already be present, so the null and duplicate checks are not
            // needed. This overload passes High priority, whereas the matching ValidationError
            // constructor leaves the default.
            return items.Add(new ValidationError(source, error, ErrorPriority.High));
        }
        
        /// <summary>
        /// Adds an individual validation error to the collection
        /// </summary>
        public int Add(IModelComponent source, string error, ErrorPriority priority)
        {
            return items.Add(new ValidationError(source, error, priority));
        }
        
        /// <summary>
        /// Adds an individual validation error to the collection
        /// </summary>
        public int Add(IModelComponent source, string error, int errorCode)
        {
            return items.Add(new ValidationError(source, error, errorCode));
        }

        /// <summary>
        /// Adds an individual validation error to the collection
        /// </summary>
        public int Add(IModelComponent source, string error, ErrorPriority priority, int errorCode)
        {
            return items.Add(new ValidationError(source, error, priority, errorCode));
        }
        
        /// <summary>
        /// Adds a range of validation errors to the collection
        /// </summary>
        public void AddRange(ICollection items)
        {
            if (items == null)
            {
                throw new ArgumentNullException("items");
            }
            // Each element is cast to ValidationError, so another type throws
            // InvalidCastException, and a null or repeated element makes Add throw. Elements added
            // before the failure stay in the collection.
            foreach (ValidationError item in items)
            {
                Add(item);
            }
        }

        /// <summary>
        /// Removes all items from the collection.
        /// </summary>
        public void Clear() { items.Clear(); }

        /// <summary>
        /// Indicates if the collection contains a given item.
        /// </summary>
        public bool Contains(ValidationError item) { return item != null && items.Contains(item); }

        /// <summary>
        /// Copy the contents of the collection to an array
        /// </summary>
        public void CopyTo(Array array, int index) { items.CopyTo(array, index); }

        /// <summary>
        /// Retrieve the zero-based index of the specified item.
        /// </summary>
        public int IndexOf(ValidationError item) { return item == null ? -1 : items.IndexOf(item); }

        /// <summary>
        /// Inserts a new validation error at the index specified.
        /// </summary>
        public void Insert(int index, ValidationError item)
        {
            if (item == null) throw new ArgumentNullException("item", SR.Collections_CannotAddANullItem);
            // Checked before inserting; ArrayList.Insert throws ArgumentOutOfRangeException for an
            // index below zero or above Count.
            if (items.Contains(item)) throw new ArgumentException(SR.Collections_ItemAlreadyExists, "item");
            items.Insert(index, item);
        }

        /// <summary>
        /// Removes the validation error specified.
        /// </summary>
        public void Remove(ValidationError item) { if (item != null) items.Remove(item); }

        /// <summary>
        /// Removes the validation error at the specified index.
        /// </summary>
        public void RemoveAt(int index) { items.RemoveAt(index); }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() { return items.GetEnumerator(); }
        
        int System.Collections.IList.Add(object value)
        {
            if (value == null) throw new ArgumentNullException("value", SR.Collections_CannotAddANullItem);
            // The null check must come first because the message needs value.GetType().
            if (!(value is ValidationError)) throw new ArgumentException(SR.Collections_AddingObjectOfInvalidType(value.GetType().Name), "value");
            if (items.Contains(value)) throw new ArgumentException(SR.Collections_ItemAlreadyExists, "value");
            return items.Add(value);
        }

        /// <summary>
        /// A null or foreign object gives false here instead of an exception, matching the typed
        /// Contains.
        /// </summary>
        bool System.Collections.IList.Contains(object value) { return value != null && value is ValidationError && items.Contains(value); }

        int System.Collections.IList.IndexOf(object value) { return value == null || !(value is ValidationError) ? -1 : items.IndexOf(value); }
        
        void System.Collections.IList.Insert(int index, object value)
        {
            if (value == null) throw new ArgumentNullException("value", SR.Collections_CannotAddANullItem);
            if (!(value is ValidationError)) throw new ArgumentException(SR.Collections_AddingObjectOfInvalidType(value.GetType().Name), "value");
            if (items.Contains(value)) throw new ArgumentException(SR.Collections_ItemAlreadyExists, "value");
            items.Insert(index, value);
        }

        void System.Collections.IList.Remove(object value) { if (value != null && value is ValidationError) items.Remove(value); }

        /// <summary>
        /// Retrieves the number of items currently containd in the collection.
        /// </summary>
        public int Count { get { return items.Count; } }

        /// <summary>
        /// Retrieves the validation error at the index specified.
        /// </summary>
        public ValidationError this[int index]
        {
            // The cast holds because every insertion path admits only ValidationError instances.
            get { return (ValidationError)items[index]; }
            set
            {
                if (value == null) throw new ArgumentNullException("value", SR.Collections_CannotAddANullItem);
                items[index] = value;
            }
        }
        
        bool System.Collections.ICollection.IsSynchronized { get { return false; } }

        /// <summary>
        /// Callers locking on SyncRoot lock the collection itself; IsSynchronized is false because
        /// the class takes no locks of its own.
        /// </summary>
        object System.Collections.ICollection.SyncRoot { get { return this; } }

        bool System.Collections.IList.IsFixedSize { get { return false; } }

        bool System.Collections.IList.IsReadOnly { get { return false; } }

        object System.Collections.IList.this[int index]
        {
            get { return items[index]; }
            set
            {
                if (value == null) throw new ArgumentNullException("value", SR.Collections_CannotAddANullItem);
                if (!(value is ValidationError)) throw new ArgumentException(SR.Collections_AddingObjectOfInvalidType(value.GetType().Name), "value");
                items[index] = value;
            }
        }

        #endregion
    }
}
