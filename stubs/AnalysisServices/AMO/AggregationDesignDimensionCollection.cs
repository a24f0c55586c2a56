// Stand-in for the AMO core (Microsoft.AnalysisServices): AggregationDesignDimensionCollection, the dimensions of an aggregation design.
namespace Microsoft.AnalysisServices
{
    using System;

    /// <summary>The dimensions of an aggregation design.</summary>
    public sealed class AggregationDesignDimensionCollection : ModelComponentCollection
    {
        /// <summary>Creates the collection owned by the parent.</summary>
        internal AggregationDesignDimensionCollection(AggregationDesign parent) : base(parent)
        {
        }

        /// <summary>Adds the item at the end; returns its index.</summary>
        public int Add(AggregationDesignDimension item)
        {
            return base.Add(item);
        }

        /// <summary>Tells whether the item is in the collection.</summary>
        public bool Contains(AggregationDesignDimension item)
        {
            return base.Contains(item);
        }

        /// <summary>The index of the item, or -1.</summary>
        public int IndexOf(AggregationDesignDimension item)
        {
            return base.IndexOf(item);
        }

        /// <summary>Removes the item.</summary>
        public void Remove(AggregationDesignDimension item)
        {
            base.Remove(item, true);
        }

        /// <summary>Removes the item with the ID.</summary>
        public new void Remove(string id, bool cleanUp)
        {
            base.Remove(id, cleanUp);
        }

        /// <summary>The item at the index.</summary>
        public new AggregationDesignDimension this[int index]
        {
            get { return (AggregationDesignDimension)base[index]; }
        }

        /// <summary>The item with the ID, or null.</summary>
        public AggregationDesignDimension Find(string id)
        {
            return (AggregationDesignDimension)GetItem(id, false, null);
        }

        /// <summary>The item with the ID; an exception when there is none.</summary>
        public AggregationDesignDimension this[string id]
        {
            get { return (AggregationDesignDimension)GetItem(id, true, "ID"); }
        }

        protected override Type ItemsType
        {
            get { return typeof(AggregationDesignDimension); }
        }
    }
}
