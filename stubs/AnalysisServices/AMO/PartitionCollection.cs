// Stand-in for the AMO core (Microsoft.AnalysisServices): PartitionCollection, the partitions of a measure group.
namespace Microsoft.AnalysisServices
{
    using System;

    /// <summary>The partitions of a measure group.</summary>
    public sealed class PartitionCollection : MajorObjectCollection
    {
        /// <summary>Creates the collection owned by the parent.</summary>
        internal PartitionCollection(MeasureGroup parent) : base(parent)
        {
        }

        /// <summary>Adds the item at the end; returns its index.</summary>
        public new int Add(Partition item)
        {
            return base.Add(item);
        }

        /// <summary>Makes an item with a new ID and the name, and adds it.</summary>
        public new Partition Add(string name)
        {
            return Add(name, GetNewID(name));
        }

        /// <summary>Makes an item with the name and the ID, and adds it.</summary>
        public Partition Add(string name, string id)
        {
            Partition item = new Partition(name, id);
            base.Add(item);
            return item;
        }

        /// <summary>Tells whether the item is in the collection.</summary>
        public bool Contains(Partition item)
        {
            return base.Contains(item);
        }

        /// <summary>The index of the item, or -1.</summary>
        public int IndexOf(Partition item)
        {
            return base.IndexOf(item);
        }

        /// <summary>Removes the item.</summary>
        public void Remove(Partition item)
        {
            base.Remove(item, true);
        }

        /// <summary>Removes the item with the ID.</summary>
        public new void Remove(string id, bool cleanUp)
        {
            base.Remove(id, cleanUp);
        }

        /// <summary>The item at the index.</summary>
        public new Partition this[int index]
        {
            get { return (Partition)base[index]; }
        }

        /// <summary>The item with the ID, or null.</summary>
        public Partition Find(string id)
        {
            return (Partition)GetItem(id, false, null);
        }

        /// <summary>The item with the ID; an exception when there is none.</summary>
        public Partition this[string id]
        {
            get { return (Partition)GetItem(id, true, "ID"); }
        }

        /// <summary>The item with the name, or null.</summary>
        public Partition FindByName(string name)
        {
            return (Partition)BaseGetByName(name, false);
        }

        /// <summary>The item with the name; an exception when there is none.</summary>
        public Partition GetByName(string name)
        {
            return (Partition)BaseGetByName(name, true);
        }

        protected override Type ItemsType
        {
            get { return typeof(Partition); }
        }
    }
}
