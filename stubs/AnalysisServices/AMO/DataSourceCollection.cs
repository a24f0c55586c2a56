// Stand-in for the AMO core (Microsoft.AnalysisServices): DataSourceCollection, the data sources of a database.
namespace Microsoft.AnalysisServices
{
    using System;

    /// <summary>The data sources of a database.</summary>
    public sealed class DataSourceCollection : MajorObjectCollection
    {
        /// <summary>Creates the collection owned by the parent.</summary>
        internal DataSourceCollection(Database parent) : base(parent)
        {
        }

        /// <summary>Adds the item at the end; returns its index.</summary>
        public new int Add(DataSource item)
        {
            return base.Add(item);
        }

        /// <summary>Tells whether the item is in the collection.</summary>
        public bool Contains(DataSource item)
        {
            return base.Contains(item);
        }

        /// <summary>The index of the item, or -1.</summary>
        public int IndexOf(DataSource item)
        {
            return base.IndexOf(item);
        }

        /// <summary>Removes the item.</summary>
        public void Remove(DataSource item)
        {
            base.Remove(item, true);
        }

        /// <summary>Removes the item with the ID.</summary>
        public new void Remove(string id, bool cleanUp)
        {
            base.Remove(id, cleanUp);
        }

        /// <summary>The item at the index.</summary>
        public new DataSource this[int index]
        {
            get { return (DataSource)base[index]; }
        }

        /// <summary>The item with the ID, or null.</summary>
        public DataSource Find(string id)
        {
            return (DataSource)GetItem(id, false, null);
        }

        /// <summary>The item with the ID; an exception when there is none.</summary>
        public DataSource this[string id]
        {
            get { return (DataSource)GetItem(id, true, "ID"); }
        }

        /// <summary>The item with the name, or null.</summary>
        public DataSource FindByName(string name)
        {
            return (DataSource)BaseGetByName(name, false);
        }

        /// <summary>The item with the name; an exception when there is none.</summary>
        public DataSource GetByName(string name)
        {
            return (DataSource)BaseGetByName(name, true);
        }

        protected override Type ItemsType
        {
            get { return typeof(DataSource); }
        }
    }
}
