// Stand-in for the AMO core (Microsoft.AnalysisServices): AggregationDesignAttribute, an attribute an aggregation design considers.
namespace Microsoft.AnalysisServices
{
    using System;
    using System.Xml.Serialization;

    /// <summary>An attribute an aggregation design considers.</summary>
    public sealed class AggregationDesignAttribute : ModelComponent, ICloneable
    {
        #region Fields
        internal string attributeID;
        #endregion

        /// <summary>Creates an empty object.</summary>
        public AggregationDesignAttribute()
        {
        }

        /// <summary>Creates the object for the ID.</summary>
        public AggregationDesignAttribute(string attributeId)
        {
            attributeID = attributeId;
        }

        /// <summary>The ID of the object this one stands for.</summary>
        public string AttributeID
        {
            get { return attributeID; }
            set { attributeID = Utils.Trim(value); }
        }

        protected internal override string FriendlyName
        {
            get { return attributeID; }
        }

        protected internal override string KeyForCollection
        {
            get { return attributeID; }
        }

        /// <summary>Makes a copy.</summary>
        public AggregationDesignAttribute Clone()
        {
            AggregationDesignAttribute copy = new AggregationDesignAttribute(attributeID);
            CopyTo(copy);
            return copy;
        }

        object ICloneable.Clone()
        {
            return Clone();
        }
    }
}
