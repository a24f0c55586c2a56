/*
 * Typed collection of DataSourceView objects owned by a Database. It wraps the base major-object
 * collection, generates names and IDs when none are given, and casts the results.
 */
namespace Microsoft.AnalysisServices
{
    using System;
    using System.Runtime.InteropServices;

	[Guid("0ED37961-C686-4557-BAA3-559098C73205")]
    public sealed class DataSourceViewCollection : MajorObjectCollection
    {
        internal DataSourceViewCollection(Database parent) : base(parent)
        {
        }

        public DataSourceView Add()
        {
            // Both the name and the ID are generated. The overload below instead derives the ID
            // from the name through GetNewID(name).
            return this.Add(this.GetNewName(), this.GetNewID());
        }

        public int Add(DataSourceView item)
        {
            return base.Add(item);
        }

        public DataSourceView Add(string name)
        {
            return this.Add(name, this.GetNewID(name));
        }

        public DataSourceView Add(string name, string id)
        {
            DataSourceView obj2 = new DataSourceView(name, id);
            base.Add(obj2);
            return obj2;
        }

        public DataSourceView AddNew(string key)
        {
            return (DataSourceView) this.AddNew(key, typeof(DataSourceView));
        }

        public DataSourceView AddNew(string name, string key)
        {
            return (DataSourceView) this.AddNew(name, key, typeof(DataSourceView));
        }

        public bool Contains(DataSourceView item)
        {
            return base.Contains(item);
        }

        public bool Contains(string id)
        {
            return base.Contains(id);
        }

        public DataSourceView Find(string id)
        {
            return (DataSourceView) this.GetItem(id, false, null);
        }

        public DataSourceView FindByName(string name)
        {
            return (DataSourceView) this.BaseGetByName(name, false);
        }

        public DataSourceView GetByName(string name)
        {
            return (DataSourceView) this.BaseGetByName(name, true);
        }

        public int IndexOf(DataSourceView item)
        {
            return base.IndexOf(item);
        }

        public int IndexOf(string id)
        {
            return base.IndexOf(id);
        }

        public DataSourceView Insert(int index)
        {
            // Index may range from 0 to Count inclusive. For example, with three items, 3 is
            // allowed and appends, while 4 or -1 throws before any name or ID is generated.
            if ((index < 0) || (index > this.Count))
            {
                throw new ArgumentOutOfRangeException("index", (object) index, SR.Collections_IndexOutOfRangeException);
            }
            return this.Insert(index, this.GetNewName(), this.GetNewID());
        }

        public void Insert(int index, DataSourceView item)
        {
            base.Insert(index, item);
        }

        public DataSourceView Insert(int index, string name)
        {
            if ((index < 0) || (index > this.Count))
            {
                throw new ArgumentOutOfRangeException("index", (object) index, SR.Collections_IndexOutOfRangeException);
            }
            return this.Insert(index, name, this.GetNewID(name));
        }

        public DataSourceView Insert(int index, string name, string id)
        {
            // The range is checked here as well, since this overload can be called directly.
            if ((index < 0) || (index > this.Count))
            {
                throw new ArgumentOutOfRangeException("index", (object) index, SR.Collections_IndexOutOfRangeException);
            }
            DataSourceView obj2 = new DataSourceView(name, id);
            base.Insert(index, obj2);
            return obj2;
        }

        public void Move(DataSourceView item, int toIndex)
        {
            base.Move(item, toIndex);
        }

        public DataSourceView Move(int fromIndex, int toIndex)
        {
            return (DataSourceView) base.Move(fromIndex, toIndex);
        }

        public DataSourceView Move(string id, int toIndex)
        {
            return (DataSourceView) base.Move(id, toIndex);
        }

        public void Remove(DataSourceView item)
        {
            // These overloads default cleanUp to true; the overloads below let the caller choose.
            base.Remove(item, true);
        }

        public void Remove(string id)
        {
            base.Remove(id, true);
        }

        public void Remove(DataSourceView item, bool cleanUp)
        {
            base.Remove(item, cleanUp);
        }

        public void Remove(string id, bool cleanUp)
        {
            base.Remove(id, cleanUp);
        }

        public DataSourceView this[int index]
        {
            get
            {
                return (DataSourceView) base[index];
            }
        }

        public DataSourceView this[string id]
        {
            get
            {
                // Unlike Find, this passes true and the property name "ID" to GetItem, which is
                // the only difference between the two lookups.
                return (DataSourceView) this.GetItem(id, true, "ID");
            }
        }

        protected override System.Type ItemsType
        {
            get
            {
                // Tells the base collection that its items are of type DataSourceView.
                return typeof(DataSourceView);
            }
        }
    }
}
