// Stand-in for the AMO core (Microsoft.AnalysisServices): MeasureGroupDimensionCollection, the dimensions of a measure group.
namespace Microsoft.AnalysisServices
{
    using System;

    /// <summary>The dimensions of a measure group.</summary>
    public sealed class MeasureGroupDimensionCollection : ModelComponentCollection
    {
        /// <summary>Creates the collection owned by the parent.</summary>
        internal MeasureGroupDimensionCollection(MeasureGroup parent) : base(parent)
        {
        }

        /// <summary>Adds the item at the end; returns its index.</summary>
        public int Add(MeasureGroupDimension item)
        {
            return base.Add(item);
        }

        /// <summary>Tells whether the item is in the collection.</summary>
        public bool Contains(MeasureGroupDimension item)
        {
            return base.Contains(item);
        }

        /// <summary>The index of the item, or -1.</summary>
        public int IndexOf(MeasureGroupDimension item)
        {
            return base.IndexOf(item);
        }

        /// <summary>Removes the item.</summary>
        public void Remove(MeasureGroupDimension item)
        {
            base.Remove(item, true);
        }

        /// <summary>Removes the item with the ID.</summary>
        public new void Remove(string id, bool cleanUp)
        {
            base.Remove(id, cleanUp);
        }

        /// <summary>The item at the index.</summary>
        public new MeasureGroupDimension this[int index]
        {
            get { return (MeasureGroupDimension)base[index]; }
        }

        /// <summary>The item with the ID, or null.</summary>
        public MeasureGroupDimension Find(string id)
        {
            return (MeasureGroupDimension)GetItem(id, false, null);
        }

        /// <summary>The item with the ID; an exception when there is none.</summary>
        public MeasureGroupDimension this[string id]
        {
            get { return (MeasureGroupDimension)GetItem(id, true, "ID"); }
        }

        protected override Type ItemsType
        {
            get { return typeof(MeasureGroupDimension); }
        }
    }
}
