// Stand-in for the AMO core (Microsoft.AnalysisServices): LevelCollection, the levels of a hierarchy.
namespace Microsoft.AnalysisServices
{
    using System;

    /// <summary>The levels of a hierarchy.</summary>
    public sealed class LevelCollection : NamedComponentCollection
    {
        /// <summary>Creates the collection owned by the parent.</summary>
        internal LevelCollection(Hierarchy parent) : base(parent)
        {
        }

        /// <summary>Adds the item at the end; returns its index.</summary>
        public int Add(Level item)
        {
            return base.Add(item);
        }

        /// <summary>Makes an item with a new ID and the name, and adds it.</summary>
        public Level Add(string name)
        {
            return Add(name, GetNewID(name));
        }

        /// <summary>Makes an item with the name and the ID, and adds it.</summary>
        public Level Add(string name, string id)
        {
            Level item = new Level(name, id);
            base.Add(item);
            return item;
        }

        /// <summary>Tells whether the item is in the collection.</summary>
        public bool Contains(Level item)
        {
            return base.Contains(item);
        }

        /// <summary>The index of the item, or -1.</summary>
        public int IndexOf(Level item)
        {
            return base.IndexOf(item);
        }

        /// <summary>Removes the item.</summary>
        public void Remove(Level item)
        {
            base.Remove(item, true);
        }

        /// <summary>Removes the item with the ID.</summary>
        public new void Remove(string id, bool cleanUp)
        {
            base.Remove(id, cleanUp);
        }

        /// <summary>The item at the index.</summary>
        public new Level this[int index]
        {
            get { return (Level)base[index]; }
        }

        /// <summary>The item with the ID, or null.</summary>
        public Level Find(string id)
        {
            return (Level)GetItem(id, false, null);
        }

        /// <summary>The item with the ID; an exception when there is none.</summary>
        public Level this[string id]
        {
            get { return (Level)GetItem(id, true, "ID"); }
        }

        /// <summary>The item with the name, or null.</summary>
        public Level FindByName(string name)
        {
            return (Level)BaseGetByName(name, false);
        }

        /// <summary>The item with the name; an exception when there is none.</summary>
        public Level GetByName(string name)
        {
            return (Level)BaseGetByName(name, true);
        }

        protected override Type ItemsType
        {
            get { return typeof(Level); }
        }
    }
}
