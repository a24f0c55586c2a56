// Stand-in for the AMO core (Microsoft.AnalysisServices): DimensionCollection, the dimensions of a database.
namespace Microsoft.AnalysisServices
{
    using System;

    /// <summary>The dimensions of a database.</summary>
    public sealed class DimensionCollection : MajorObjectCollection
    {
        /// <summary>Creates the collection owned by the parent.</summary>
        internal DimensionCollection(Database parent) : base(parent)
        {
        }

        /// <summary>Adds the item at the end; returns its index.</summary>
        public new int Add(Dimension item)
        {
            return base.Add(item);
        }

        /// <summary>Makes an item with a new ID and the name, and adds it.</summary>
        public new Dimension Add(string name)
        {
            return Add(name, GetNewID(name));
        }

        /// <summary>Makes an item with the name and the ID, and adds it.</summary>
        public Dimension Add(string name, string id)
        {
            Dimension item = new Dimension(name, id);
            base.Add(item);
            return item;
        }

        /// <summary>Tells whether the item is in the collection.</summary>
        public bool Contains(Dimension item)
        {
            return base.Contains(item);
        }

        /// <summary>The index of the item, or -1.</summary>
        public int IndexOf(Dimension item)
        {
            return base.IndexOf(item);
        }

        /// <summary>Removes the item.</summary>
        public void Remove(Dimension item)
        {
            base.Remove(item, true);
        }

        /// <summary>Removes the item with the ID.</summary>
        public new void Remove(string id, bool cleanUp)
        {
            base.Remove(id, cleanUp);
        }

        /// <summary>The item at the index.</summary>
        public new Dimension this[int index]
        {
            get { return (Dimension)base[index]; }
        }

        /// <summary>The item with the ID, or null.</summary>
        public Dimension Find(string id)
        {
            return (Dimension)GetItem(id, false, null);
        }

        /// <summary>The item with the ID; an exception when there is none.</summary>
        public Dimension this[string id]
        {
            get { return (Dimension)GetItem(id, true, "ID"); }
        }

        /// <summary>The item with the name, or null.</summary>
        public Dimension FindByName(string name)
        {
            return (Dimension)BaseGetByName(name, false);
        }

        /// <summary>The item with the name; an exception when there is none.</summary>
        public Dimension GetByName(string name)
        {
            return (Dimension)BaseGetByName(name, true);
        }

        protected override Type ItemsType
        {
            get { return typeof(Dimension); }
        }
    }
}
