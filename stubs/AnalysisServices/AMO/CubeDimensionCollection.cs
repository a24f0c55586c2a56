// Stand-in for the AMO core (Microsoft.AnalysisServices): CubeDimensionCollection, the dimensions of a cube.
namespace Microsoft.AnalysisServices
{
    using System;

    /// <summary>The dimensions of a cube.</summary>
    public sealed class CubeDimensionCollection : NamedComponentCollection
    {
        /// <summary>Creates the collection owned by the parent.</summary>
        internal CubeDimensionCollection(Cube parent) : base(parent)
        {
        }

        /// <summary>Adds the item at the end; returns its index.</summary>
        public int Add(CubeDimension item)
        {
            return base.Add(item);
        }

        /// <summary>Makes the cube dimension of the database dimension, with the name and the ID, and adds it.</summary>
        public CubeDimension Add(string dimensionId, string name, string id)
        {
            CubeDimension item = new CubeDimension(dimensionId, name, id);
            base.Add(item);
            return item;
        }

        /// <summary>Tells whether the item is in the collection.</summary>
        public bool Contains(CubeDimension item)
        {
            return base.Contains(item);
        }

        /// <summary>The index of the item, or -1.</summary>
        public int IndexOf(CubeDimension item)
        {
            return base.IndexOf(item);
        }

        /// <summary>Removes the item.</summary>
        public void Remove(CubeDimension item)
        {
            base.Remove(item, true);
        }

        /// <summary>Removes the item with the ID.</summary>
        public new void Remove(string id, bool cleanUp)
        {
            base.Remove(id, cleanUp);
        }

        /// <summary>The item at the index.</summary>
        public new CubeDimension this[int index]
        {
            get { return (CubeDimension)base[index]; }
        }

        /// <summary>The item with the ID, or null.</summary>
        public CubeDimension Find(string id)
        {
            return (CubeDimension)GetItem(id, false, null);
        }

        /// <summary>The item with the ID; an exception when there is none.</summary>
        public CubeDimension this[string id]
        {
            get { return (CubeDimension)GetItem(id, true, "ID"); }
        }

        /// <summary>The item with the name, or null.</summary>
        public CubeDimension FindByName(string name)
        {
            return (CubeDimension)BaseGetByName(name, false);
        }

        /// <summary>The item with the name; an exception when there is none.</summary>
        public CubeDimension GetByName(string name)
        {
            return (CubeDimension)BaseGetByName(name, true);
        }

        protected override Type ItemsType
        {
            get { return typeof(CubeDimension); }
        }
    }
}
