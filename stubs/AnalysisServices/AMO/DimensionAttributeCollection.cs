// Stand-in for the AMO core (Microsoft.AnalysisServices): DimensionAttributeCollection, the attributes of a dimension.
namespace Microsoft.AnalysisServices
{
    using System;

    /// <summary>The attributes of a dimension.</summary>
    public sealed class DimensionAttributeCollection : NamedComponentCollection
    {
        /// <summary>Creates the collection owned by the parent.</summary>
        internal DimensionAttributeCollection(Dimension parent) : base(parent)
        {
        }

        /// <summary>Adds the item at the end; returns its index.</summary>
        public int Add(DimensionAttribute item)
        {
            return base.Add(item);
        }

        /// <summary>Makes an item with a new ID and the name, and adds it.</summary>
        public DimensionAttribute Add(string name)
        {
            return Add(name, GetNewID(name));
        }

        /// <summary>Makes an item with the name and the ID, and adds it.</summary>
        public DimensionAttribute Add(string name, string id)
        {
            DimensionAttribute item = new DimensionAttribute(name, id);
            base.Add(item);
            return item;
        }

        /// <summary>Tells whether the item is in the collection.</summary>
        public bool Contains(DimensionAttribute item)
        {
            return base.Contains(item);
        }

        /// <summary>The index of the item, or -1.</summary>
        public int IndexOf(DimensionAttribute item)
        {
            return base.IndexOf(item);
        }

        /// <summary>Removes the item.</summary>
        public void Remove(DimensionAttribute item)
        {
            base.Remove(item, true);
        }

        /// <summary>Removes the item with the ID.</summary>
        public new void Remove(string id, bool cleanUp)
        {
            base.Remove(id, cleanUp);
        }

        /// <summary>The item at the index.</summary>
        public new DimensionAttribute this[int index]
        {
            get { return (DimensionAttribute)base[index]; }
        }

        /// <summary>The item with the ID, or null.</summary>
        public DimensionAttribute Find(string id)
        {
            return (DimensionAttribute)GetItem(id, false, null);
        }

        /// <summary>The item with the ID; an exception when there is none.</summary>
        public DimensionAttribute this[string id]
        {
            get { return (DimensionAttribute)GetItem(id, true, "ID"); }
        }

        /// <summary>The item with the name, or null.</summary>
        public DimensionAttribute FindByName(string name)
        {
            return (DimensionAttribute)BaseGetByName(name, false);
        }

        /// <summary>The item with the name; an exception when there is none.</summary>
        public DimensionAttribute GetByName(string name)
        {
            return (DimensionAttribute)BaseGetByName(name, true);
        }

        protected override Type ItemsType
        {
            get { return typeof(DimensionAttribute); }
        }
    }
}
