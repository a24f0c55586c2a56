/*
 * Wraps NamedComponentCollection as a collection of actions owned by a Cube, adding typed
 * overloads that cast results back to Action. The Add and Insert overloads that take no item build
 * a StandardAction, taking any missing name or ID from GetNewName and GetNewID. Any other Action
 * type must be constructed by the caller and passed in. Lookup, move and removal delegate to the
 * base by item, ID, name or index.
 */
namespace Microsoft.AnalysisServices
{
    using System;
    using System.Xml.Serialization;
    using System.Runtime.InteropServices;

    /// <include file='doc\ActionCollection.uex' path='docs/doc[@for="ActionCollection"]/*' />
    [Guid("0700BE48-8C0A-447b-B2F9-6AEEFA3A937A")]
    public sealed class ActionCollection : NamedComponentCollection
    {
        // internal constructors
        internal ActionCollection(Cube parent) : base(parent)
        {
        }

        /// <include file='doc\ActionCollection.uex' path='docs/doc[@for="ActionCollection.Add"]/*' />
        public StandardAction Add()
        {
            // Both name and ID are generated, and the new StandardAction is returned, not its
            // position.
            return Add(GetNewName(), GetNewID());
        }

        /// <include file='doc\ActionCollection.uex' path='docs/doc[@for="ActionCollection.Add1"]/*' />
        public int Add(Action item)
        {
            // Returns whatever base.Add returns, unlike the creating overloads, which return the
            // new item.
            return base.Add(item);
        }

        /// <include file='doc\ActionCollection.uex' path='docs/doc[@for="ActionCollection.Add2"]/*' />
        public StandardAction Add(string name)
        {
            // Only the ID is generated, and GetNewID receives the caller's name.
            return Add(name, GetNewID(name));
        }

        /// <include file='doc\ActionCollection.uex' path='docs/doc[@for="ActionCollection.Add3"]/*' />
        public StandardAction Add(string name, string id)
        {
            StandardAction item = new StandardAction(name, id);
            // The item is built before base.Add is called, so the caller gets back the same
            // instance that was handed to the collection.
            base.Add(item);
            return item;
        }

        /// <include file='doc\ActionCollection.uex' path='docs/doc[@for="ActionCollection.Contains"]/*' />
        public bool Contains(Action item)
        {
            return base.Contains(item);
        }

        /// <include file='doc\ActionCollection.uex' path='docs/doc[@for="ActionCollection.Contains1"]/*' />
        public bool Contains(string id)
        {
            return base.Contains(id);
        }

        /// <include file='doc\ActionCollection.uex' path='docs/doc[@for="ActionCollection.Find"]/*' />
        public Action Find(string id)
        {
            // Find, FindByName, GetByName and the string indexer differ only in the flag and label
            // passed to the base lookup: Find passes false and no label, while the indexer passes
            // true and "ID".
            return (Action)GetItem(id, false, null);
        }

        /// <include file='doc\ActionCollection.uex' path='docs/doc[@for="ActionCollection.FindByName"]/*' />
        public Action FindByName(string name)
        {
            return (Action)BaseGetByName(name, false);
        }

        /// <include file='doc\ActionCollection.uex' path='docs/doc[@for="ActionCollection.GetByName"]/*' />
        public Action GetByName(string name)
        {
            // Same lookup as FindByName with the flag set to true.
            return (Action)BaseGetByName(name, true);
        }

        /// <include file='doc\ActionCollection.uex' path='docs/doc[@for="ActionCollection.IndexOf"]/*' />
        public int IndexOf(Action item)
        {
            return base.IndexOf(item);
        }

        /// <include file='doc\ActionCollection.uex' path='docs/doc[@for="ActionCollection.IndexOf1"]/*' />
        public int IndexOf(string id)
        {
            return base.IndexOf(id);
        }

        /// <include file='doc\ActionCollection.uex' path='docs/doc[@for="ActionCollection.Insert"]/*' />
        public StandardAction Insert(Int32 index)
        {
            // Valid positions run from 0 to Count inclusive, where Count appends: with 3 items, 3
            // is accepted and 4 or -1 throws. The check comes before GetNewName and GetNewID, so a
            // bad index generates no name or ID.
            if (index < 0 || index > Count)
            {
                throw new ArgumentOutOfRangeException("index", index, SR.Collections_IndexOutOfRangeException);
            }
            return Insert(index, GetNewName(), GetNewID());
        }

        /// <include file='doc\ActionCollection.uex' path='docs/doc[@for="ActionCollection.Insert"]/*' />
        public void Insert(Int32 index, Action item)
        {
            // No range check is made in this overload before base.Insert is called.
            base.Insert(index, item);
        }

        /// <include file='doc\ActionCollection.uex' path='docs/doc[@for="ActionCollection.Insert"]/*' />
        public StandardAction Insert(Int32 index, String name)
        {
            // Checked here, before GetNewID runs, and checked again by the three-argument overload
            // it calls.
            if (index < 0 || index > Count)
            {
                throw new ArgumentOutOfRangeException("index", index, SR.Collections_IndexOutOfRangeException);
            }
            return Insert(index, name, GetNewID(name));
        }

        /// <include file='doc\ActionCollection.uex' path='docs/doc[@for="ActionCollection.Insert"]/*' />
        public StandardAction Insert(Int32 index, String name, String id)
        {
            // The check precedes construction, so an out-of-range index creates no StandardAction.
            if (index < 0 || index > Count)
            {
                throw new ArgumentOutOfRangeException("index", index, SR.Collections_IndexOutOfRangeException);
            }
            StandardAction item = new StandardAction(name, id);
            base.Insert(index, item);
            return item;
        }

        /// <include file='doc\ActionCollection.uex' path='docs/doc[@for="ActionCollection.Move"]/*' />
        public void Move(Action item, Int32 toIndex)
        {
            // Moving by item returns nothing, while moving by index or ID returns the moved item
            // cast to Action.
            base.Move(item, toIndex);
        }

        /// <include file='doc\ActionCollection.uex' path='docs/doc[@for="ActionCollection.Move1"]/*' />
        public Action Move(Int32 fromIndex, Int32 toIndex)
        {
            return (Action)base.Move(fromIndex, toIndex);
        }

        /// <include file='doc\ActionCollection.uex' path='docs/doc[@for="ActionCollection.Move2"]/*' />
        public Action Move(String id, Int32 toIndex)
        {
            return (Action)base.Move(id, toIndex);
        }

        /// <include file='doc\ActionCollection.uex' path='docs/doc[@for="ActionCollection.Remove"]/*' />
        public void Remove(Action item)
        {
            // The overloads without cleanUp pass true, so Remove(item) behaves as Remove(item,
            // true).
            base.Remove(item, true);
        }

        /// <include file='doc\ActionCollection.uex' path='docs/doc[@for="ActionCollection.Remove1"]/*' />
        public void Remove(String id)
        {
            base.Remove(id, true);
        }

        /// <include file='doc\ActionCollection.uex' path='docs/doc[@for="ActionCollection.Remove2"]/*' />
        public void Remove(Action item, bool cleanUp)
        {
            base.Remove(item, cleanUp);
        }

        /// <include file='doc\ActionCollection.uex' path='docs/doc[@for="ActionCollection.Remove3"]/*' />
        public void Remove(String id, bool cleanUp)
        {
            base.Remove(id, cleanUp);
        }

        /// <include file='doc\ActionCollection.uex' path='docs/doc[@for="ActionCollection.this"]/*' />
        public new Action this[int index]
        {
            get
            {
                // Casts the base element to Action, the type that ItemsType reports.
                return (Action)base[index];
            }
        }

        /// <include file='doc\ActionCollection.uex' path='docs/doc[@for="ActionCollection.this2"]/*' />
        public new Action this[string id]
        {
            get
            {
                return (Action)GetItem(id, true, "ID");
            }
        }

        /// <include file='doc\ActionCollection.uex' path='docs/doc[@for="ActionCollection.ItemsType"]/*' />
        protected override Type ItemsType
        {
            // Reports Action as the element type to the base collection.
            get { return typeof(Action); }
        }
    }
}
