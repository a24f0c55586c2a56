// Stand-in for the AMO core (Microsoft.AnalysisServices): AggregationDesignAttributeCollection, the attributes an aggregation design considers.
namespace Microsoft.AnalysisServices
{
    using System;

    /// <summary>The attributes an aggregation design considers.</summary>
    public sealed class AggregationDesignAttributeCollection : ModelComponentCollection
    {
        /// <summary>Creates the collection owned by the parent.</summary>
        internal AggregationDesignAttributeCollection(AggregationDesignDimension parent) : base(parent)
        {
        }

        /// <summary>Adds the item at the end; returns its index.</summary>
        public int Add(AggregationDesignAttribute item)
        {
            return base.Add(item);
        }

        /// <summary>Tells whether the item is in the collection.</summary>
        public bool Contains(AggregationDesignAttribute item)
        {
            return base.Contains(item);
        }

        /// <summary>The index of the item, or -1.</summary>
        public int IndexOf(AggregationDesignAttribute item)
        {
            return base.IndexOf(item);
        }

        /// <summary>Removes the item.</summary>
        public void Remove(AggregationDesignAttribute item)
        {
            base.Remove(item, true);
        }

        /// <summary>Removes the item with the ID.</summary>
        public new void Remove(string id, bool cleanUp)
        {
            base.Remove(id, cleanUp);
        }

        /// <summary>The item at the index.</summary>
        public new AggregationDesignAttribute this[int index]
        {
            get { return (AggregationDesignAttribute)base[index]; }
        }

        /// <summary>The item with the ID, or null.</summary>
        public AggregationDesignAttribute Find(string id)
        {
            return (AggregationDesignAttribute)GetItem(id, false, null);
        }

        /// <summary>The item with the ID; an exception when there is none.</summary>
        public AggregationDesignAttribute this[string id]
        {
            get { return (AggregationDesignAttribute)GetItem(id, true, "ID"); }
        }

        /// <summary>Makes the item for the attribute ID and adds it.</summary>
        public AggregationDesignAttribute Add(string attributeId)
        {
            AggregationDesignAttribute item = new AggregationDesignAttribute(attributeId);
            base.Add(item);
            return item;
        }

        protected override Type ItemsType
        {
            get { return typeof(AggregationDesignAttribute); }
        }
    }
}
