// Stand-in for the AMO core (Microsoft.AnalysisServices): MeasureGroupCollection, the measure groups of a cube.
namespace Microsoft.AnalysisServices
{
    using System;

    /// <summary>The measure groups of a cube.</summary>
    public sealed class MeasureGroupCollection : MajorObjectCollection
    {
        /// <summary>Creates the collection owned by the parent.</summary>
        internal MeasureGroupCollection(Cube parent) : base(parent)
        {
        }

        /// <summary>Adds the item at the end; returns its index.</summary>
        public new int Add(MeasureGroup item)
        {
            return base.Add(item);
        }

        /// <summary>Makes an item with a new ID and the name, and adds it.</summary>
        public new MeasureGroup Add(string name)
        {
            return Add(name, GetNewID(name));
        }

        /// <summary>Makes an item with the name and the ID, and adds it.</summary>
        public MeasureGroup Add(string name, string id)
        {
            MeasureGroup item = new MeasureGroup(name, id);
            base.Add(item);
            return item;
        }

        /// <summary>Tells whether the item is in the collection.</summary>
        public bool Contains(MeasureGroup item)
        {
            return base.Contains(item);
        }

        /// <summary>The index of the item, or -1.</summary>
        public int IndexOf(MeasureGroup item)
        {
            return base.IndexOf(item);
        }

        /// <summary>Removes the item.</summary>
        public void Remove(MeasureGroup item)
        {
            base.Remove(item, true);
        }

        /// <summary>Removes the item with the ID.</summary>
        public new void Remove(string id, bool cleanUp)
        {
            base.Remove(id, cleanUp);
        }

        /// <summary>The item at the index.</summary>
        public new MeasureGroup this[int index]
        {
            get { return (MeasureGroup)base[index]; }
        }

        /// <summary>The item with the ID, or null.</summary>
        public MeasureGroup Find(string id)
        {
            return (MeasureGroup)GetItem(id, false, null);
        }

        /// <summary>The item with the ID; an exception when there is none.</summary>
        public MeasureGroup this[string id]
        {
            get { return (MeasureGroup)GetItem(id, true, "ID"); }
        }

        /// <summary>The item with the name, or null.</summary>
        public MeasureGroup FindByName(string name)
        {
            return (MeasureGroup)BaseGetByName(name, false);
        }

        /// <summary>The item with the name; an exception when there is none.</summary>
        public MeasureGroup GetByName(string name)
        {
            return (MeasureGroup)BaseGetByName(name, true);
        }

        protected override Type ItemsType
        {
            get { return typeof(MeasureGroup); }
        }
    }
}
