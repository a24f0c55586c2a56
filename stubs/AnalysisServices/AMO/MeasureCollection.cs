// Stand-in for the AMO core (Microsoft.AnalysisServices): MeasureCollection, the measures of a measure group.
namespace Microsoft.AnalysisServices
{
    using System;

    /// <summary>The measures of a measure group.</summary>
    public sealed class MeasureCollection : NamedComponentCollection
    {
        /// <summary>Creates the collection owned by the parent.</summary>
        internal MeasureCollection(MeasureGroup parent) : base(parent)
        {
        }

        /// <summary>Adds the item at the end; returns its index.</summary>
        public int Add(Measure item)
        {
            return base.Add(item);
        }

        /// <summary>Makes an item with a new ID and the name, and adds it.</summary>
        public Measure Add(string name)
        {
            return Add(name, GetNewID(name));
        }

        /// <summary>Makes an item with the name and the ID, and adds it.</summary>
        public Measure Add(string name, string id)
        {
            Measure item = new Measure(name, id);
            base.Add(item);
            return item;
        }

        /// <summary>Tells whether the item is in the collection.</summary>
        public bool Contains(Measure item)
        {
            return base.Contains(item);
        }

        /// <summary>The index of the item, or -1.</summary>
        public int IndexOf(Measure item)
        {
            return base.IndexOf(item);
        }

        /// <summary>Removes the item.</summary>
        public void Remove(Measure item)
        {
            base.Remove(item, true);
        }

        /// <summary>Removes the item with the ID.</summary>
        public new void Remove(string id, bool cleanUp)
        {
            base.Remove(id, cleanUp);
        }

        /// <summary>The item at the index.</summary>
        public new Measure this[int index]
        {
            get { return (Measure)base[index]; }
        }

        /// <summary>The item with the ID, or null.</summary>
        public Measure Find(string id)
        {
            return (Measure)GetItem(id, false, null);
        }

        /// <summary>The item with the ID; an exception when there is none.</summary>
        public Measure this[string id]
        {
            get { return (Measure)GetItem(id, true, "ID"); }
        }

        /// <summary>The item with the name, or null.</summary>
        public Measure FindByName(string name)
        {
            return (Measure)BaseGetByName(name, false);
        }

        /// <summary>The item with the name; an exception when there is none.</summary>
        public Measure GetByName(string name)
        {
            return (Measure)BaseGetByName(name, true);
        }

        protected override Type ItemsType
        {
            get { return typeof(Measure); }
        }
    }
}
