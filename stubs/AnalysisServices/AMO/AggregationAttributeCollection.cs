// Stand-in for the AMO core (Microsoft.AnalysisServices): AggregationAttributeCollection, the attributes an aggregation is built on.
namespace Microsoft.AnalysisServices
{
    using System;

    /// <summary>The attributes an aggregation is built on.</summary>
    public sealed class AggregationAttributeCollection : ModelComponentCollection
    {
        /// <summary>Creates the collection owned by the parent.</summary>
        internal AggregationAttributeCollection(AggregationDimension parent) : base(parent)
        {
        }

        /// <summary>Adds the item at the end; returns its index.</summary>
        public int Add(AggregationAttribute item)
        {
            return base.Add(item);
        }

        /// <summary>Tells whether the item is in the collection.</summary>
        public bool Contains(AggregationAttribute item)
        {
            return base.Contains(item);
        }

        /// <summary>The index of the item, or -1.</summary>
        public int IndexOf(AggregationAttribute item)
        {
            return base.IndexOf(item);
        }

        /// <summary>Removes the item.</summary>
        public void Remove(AggregationAttribute item)
        {
            base.Remove(item, true);
        }

        /// <summary>Removes the item with the ID.</summary>
        public new void Remove(string id, bool cleanUp)
        {
            base.Remove(id, cleanUp);
        }

        /// <summary>The item at the index.</summary>
        public new AggregationAttribute this[int index]
        {
            get { return (AggregationAttribute)base[index]; }
        }

        /// <summary>The item with the ID, or null.</summary>
        public AggregationAttribute Find(string id)
        {
            return (AggregationAttribute)GetItem(id, false, null);
        }

        /// <summary>The item with the ID; an exception when there is none.</summary>
        public AggregationAttribute this[string id]
        {
            get { return (AggregationAttribute)GetItem(id, true, "ID"); }
        }

        /// <summary>Makes the item for the attribute ID and adds it.</summary>
        public AggregationAttribute Add(string attributeId)
        {
            AggregationAttribute item = new AggregationAttribute(attributeId);
            base.Add(item);
            return item;
        }

        protected override Type ItemsType
        {
            get { return typeof(AggregationAttribute); }
        }
    }
}
