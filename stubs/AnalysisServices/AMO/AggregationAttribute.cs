// Stand-in for the AMO core (Microsoft.AnalysisServices): AggregationAttribute, an attribute an aggregation is built on.
namespace Microsoft.AnalysisServices
{
    using System;
    using System.Xml.Serialization;

    /// <summary>An attribute an aggregation is built on.</summary>
    public sealed class AggregationAttribute : ModelComponent, ICloneable
    {
        #region Fields
        internal string attributeID;
        #endregion

        /// <summary>Creates an empty object.</summary>
        public AggregationAttribute()
        {
        }

        /// <summary>Creates the object for the ID.</summary>
        public AggregationAttribute(string attributeId)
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
        public AggregationAttribute Clone()
        {
            AggregationAttribute copy = new AggregationAttribute(attributeID);
            CopyTo(copy);
            return copy;
        }

        object ICloneable.Clone()
        {
            return Clone();
        }
    }
}
