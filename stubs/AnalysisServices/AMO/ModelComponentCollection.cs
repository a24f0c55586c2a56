// Stand-in for the AMO core (Microsoft.AnalysisServices): ModelComponentCollection, the base of the collections of model objects.
namespace Microsoft.AnalysisServices
{
    using System;
    using System.Collections;
    using System.Globalization;

    /// <summary>An ordered collection of model objects, keyed by their KeyForCollection, owned by a parent.</summary>
    public abstract class ModelComponentCollection : IList, ICollection, IEnumerable
    {
        #region Fields
        private readonly ArrayList items = new ArrayList();
        private readonly IModelComponent parent;
        #endregion

        /// <summary>Creates a collection owned by the parent.</summary>
        protected ModelComponentCollection(IModelComponent parent)
        {
            this.parent = parent;
        }

        #region Properties
        /// <summary>The owner of the collection.</summary>
        public IModelComponent Parent { get { return parent; } }

        /// <summary>The number of items.</summary>
        public int Count { get { return items.Count; } }

        /// <summary>The item at the index.</summary>
        public ModelComponent this[int index] { get { return (ModelComponent)items[index]; } }

        /// <summary>The type of the items.</summary>
        protected abstract Type ItemsType { get; }

        bool IList.IsFixedSize { get { return false; } }
        bool IList.IsReadOnly { get { return false; } }
        bool ICollection.IsSynchronized { get { return false; } }
        object ICollection.SyncRoot { get { return items.SyncRoot; } }
        object IList.this[int index] { get { return items[index]; } set { throw new NotSupportedException(); } }
        #endregion

        #region Methods
        /// <summary>Tells whether the item can be added; the error says why not.</summary>
        public virtual bool CanAdd(ModelComponent item, out string error)
        {
            error = null;
            if (item == null)
            {
                throw new ArgumentNullException("item");
            }
            if (!ItemsType.IsInstanceOfType(item))
            {
                error = SR.Collections_AddingObjectOfInvalidType(item.GetType().Name);
                return false;
            }
            if (item.owningCollection != null)
            {
                error = SR.Collections_ItemIsAlreadyInAnotherCollection(item.GetType().Name, GetType().Name);
                return false;
            }
            string key = item.KeyForCollection;
            if (key != null && IndexOf(key) >= 0)
            {
                error = SR.Collections_IDIsNotUnique(key, ItemsType.Name);
                return false;
            }
            return true;
        }

        /// <summary>Adds the item at the end; returns its index.</summary>
        public int Add(ModelComponent item)
        {
            return Add(item, true);
        }

        /// <summary>Adds the item at the end; with updateDependents the objects that follow it are brought in step.</summary>
        public int Add(ModelComponent item, bool updateDependents)
        {
            Insert(items.Count, item, updateDependents);
            return items.Count - 1;
        }

        /// <summary>Inserts the item at the index.</summary>
        public void Insert(int index, ModelComponent item)
        {
            Insert(index, item, true);
        }

        /// <summary>Inserts the item at the index; with updateDependents the objects that follow it are brought in step.</summary>
        public void Insert(int index, ModelComponent item, bool updateDependents)
        {
            string error;
            if (!CanAdd(item, out error))
            {
                throw new InvalidOperationException(error);
            }
            items.Insert(index, item);
            item.SetParentCollection(this);
            if (updateDependents)
            {
                item.AfterInsert(index);
            }
        }

        /// <summary>Removes all items.</summary>
        public void Clear()
        {
            for (int i = items.Count - 1; i >= 0; i--)
            {
                Remove((ModelComponent)items[i], true);
            }
        }

        /// <summary>Tells whether the item is in the collection.</summary>
        public bool Contains(IModelComponent item)
        {
            return items.Contains(item);
        }

        /// <summary>Tells whether an item with the key is in the collection.</summary>
        public bool Contains(string key)
        {
            return IndexOf(key) >= 0;
        }

        /// <summary>The index of the item, or -1.</summary>
        public int IndexOf(IModelComponent item)
        {
            return items.IndexOf(item);
        }

        /// <summary>The index of the item with the key, or -1.</summary>
        public int IndexOf(string key)
        {
            for (int i = 0; i < items.Count; i++)
            {
                if (Utils.AreIDsEqual(((ModelComponent)items[i]).KeyForCollection, key))
                {
                    return i;
                }
            }
            return -1;
        }

        /// <summary>The item with the key, or null.</summary>
        protected ModelComponent GetItem(string key)
        {
            return GetItem(key, false, null);
        }

        /// <summary>The item with the key; null or an exception when there is none.</summary>
        protected ModelComponent GetItem(string key, bool throwIfNotFound, string keyName)
        {
            int index = IndexOf(key);
            if (index < 0)
            {
                if (throwIfNotFound)
                {
                    throw Utils.CreateItemNotFoundException(key, keyName == null ? "ID" : keyName, ItemsType.Name);
                }
                return null;
            }
            return (ModelComponent)items[index];
        }

        /// <summary>Moves the item to the index.</summary>
        public void Move(IModelComponent item, int toIndex)
        {
            int fromIndex = items.IndexOf(item);
            if (fromIndex < 0)
            {
                throw new ArgumentException(SR.Collections_RemoveInexistentObject(GetType().Name), "item");
            }
            Move(fromIndex, toIndex);
        }

        /// <summary>Moves the item at fromIndex to toIndex; returns it.</summary>
        public ModelComponent Move(int fromIndex, int toIndex)
        {
            if (toIndex < 0 || toIndex >= items.Count)
            {
                throw new ArgumentOutOfRangeException("toIndex", toIndex, SR.Collections_IndexOutOfRangeException);
            }
            ModelComponent item = (ModelComponent)items[fromIndex];
            items.RemoveAt(fromIndex);
            items.Insert(toIndex, item);
            item.AfterMove(fromIndex, toIndex);
            return item;
        }

        /// <summary>Moves the item with the key to the index; returns it.</summary>
        public ModelComponent Move(string key, int toIndex)
        {
            return Move(IndexOf(GetItem(key, true, null)), toIndex);
        }

        /// <summary>Removes the item; with cleanUp the objects that refer to it are cleaned up too.</summary>
        public void Remove(IModelComponent item, bool cleanUp)
        {
            int index = items.IndexOf(item);
            if (index < 0)
            {
                throw new ArgumentException(SR.Collections_RemoveInexistentObject(GetType().Name), "item");
            }
            ((ModelComponent)item).BeforeRemove(cleanUp);
            items.RemoveAt(index);
            ((ModelComponent)item).SetParentCollection(null);
        }

        /// <summary>Removes the item with the key.</summary>
        public void Remove(string key)
        {
            Remove(GetItem(key, true, null), true);
        }

        /// <summary>Removes the item with the key.</summary>
        public void Remove(string key, bool cleanUp)
        {
            Remove(GetItem(key, true, null), cleanUp);
        }

        /// <summary>Removes the item with the key; silent, a missing key is no error.</summary>
        public void Remove(string key, bool silent, bool cleanUp)
        {
            ModelComponent item = GetItem(key, !silent, null);
            if (item != null)
            {
                Remove(item, cleanUp);
            }
        }

        /// <summary>Removes the item at the index.</summary>
        public void RemoveAt(int index, bool cleanUp)
        {
            Remove((ModelComponent)items[index], cleanUp);
        }

        /// <summary>Removes the item with cleanUp.</summary>
        public void Remove(ModelComponent item)
        {
            Remove(item, true);
        }

        /// <summary>Removes the item at the index.</summary>
        public void RemoveAt(int index)
        {
            Remove((ModelComponent)items[index], true);
        }

        /// <summary>Adds copies of the items to the destination collection.</summary>
        public void CopyTo(ModelComponentCollection destination)
        {
            destination.Clear();
            foreach (ModelComponent item in items)
            {
                destination.Add((ModelComponent)((ICloneable)item).Clone());
            }
        }

        /// <summary>Copies the items into the array.</summary>
        public void CopyTo(Array array, int index)
        {
            items.CopyTo(array, index);
        }

        /// <summary>Follows a change of an item's key.</summary>
        internal virtual void KeyChange(ModelComponent item, string oldKey, string newKey)
        {
            int index = IndexOf(newKey);
            if (newKey != null && index >= 0 && items[index] != item)
            {
                throw new InvalidOperationException(SR.Collections_IDIsNotUnique(newKey, ItemsType.Name));
            }
        }

        /// <summary>Enumerates the items.</summary>
        public IEnumerator GetEnumerator()
        {
            return items.GetEnumerator();
        }

        int IList.Add(object value) { return Add((ModelComponent)value); }
        bool IList.Contains(object value) { return items.Contains(value); }
        int IList.IndexOf(object value) { return items.IndexOf(value); }
        void IList.Insert(int index, object value) { Insert(index, (ModelComponent)value); }
        void IList.Remove(object value) { Remove((ModelComponent)value, true); }
        #endregion
    }
}
