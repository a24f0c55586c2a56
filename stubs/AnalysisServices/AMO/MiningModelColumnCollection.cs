// Stand-in for the AMO core (Microsoft.AnalysisServices): MiningModelColumnCollection, the columns of a mining model or of a nested column.
namespace Microsoft.AnalysisServices
{
    using System;

    /// <summary>The columns of a mining model or of a nested column.</summary>
    public sealed class MiningModelColumnCollection : NamedComponentCollection
    {
        /// <summary>Creates the collection owned by the parent.</summary>
        internal MiningModelColumnCollection(IModelComponent parent) : base(parent)
        {
        }

        /// <summary>Adds the item at the end; returns its index.</summary>
        public int Add(MiningModelColumn item)
        {
            return base.Add(item);
        }

        /// <summary>Makes an item with a new ID and the name, and adds it.</summary>
        public MiningModelColumn Add(string name)
        {
            return Add(name, GetNewID(name));
        }

        /// <summary>Makes an item with the name and the ID, and adds it.</summary>
        public MiningModelColumn Add(string name, string id)
        {
            MiningModelColumn item = new MiningModelColumn(name, id);
            base.Add(item);
            return item;
        }

        /// <summary>Tells whether the item is in the collection.</summary>
        public bool Contains(MiningModelColumn item)
        {
            return base.Contains(item);
        }

        /// <summary>The index of the item, or -1.</summary>
        public int IndexOf(MiningModelColumn item)
        {
            return base.IndexOf(item);
        }

        /// <summary>Removes the item.</summary>
        public void Remove(MiningModelColumn item)
        {
            base.Remove(item, true);
        }

        /// <summary>Removes the item with the ID.</summary>
        public new void Remove(string id, bool cleanUp)
        {
            base.Remove(id, cleanUp);
        }

        /// <summary>The item at the index.</summary>
        public new MiningModelColumn this[int index]
        {
            get { return (MiningModelColumn)base[index]; }
        }

        /// <summary>The item with the ID, or null.</summary>
        public MiningModelColumn Find(string id)
        {
            return (MiningModelColumn)GetItem(id, false, null);
        }

        /// <summary>The item with the ID; an exception when there is none.</summary>
        public MiningModelColumn this[string id]
        {
            get { return (MiningModelColumn)GetItem(id, true, "ID"); }
        }

        /// <summary>The item with the name, or null.</summary>
        public MiningModelColumn FindByName(string name)
        {
            return (MiningModelColumn)BaseGetByName(name, false);
        }

        /// <summary>The item with the name; an exception when there is none.</summary>
        public MiningModelColumn GetByName(string name)
        {
            return (MiningModelColumn)BaseGetByName(name, true);
        }

        protected override Type ItemsType
        {
            get { return typeof(MiningModelColumn); }
        }
    }
}
