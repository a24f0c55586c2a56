// Stand-in for the AMO core (Microsoft.AnalysisServices): AggregationDimension, a dimension of an aggregation, with the attributes it is aggregated on.
namespace Microsoft.AnalysisServices
{
    using System;
    using System.Xml.Serialization;

    /// <summary>A dimension of an aggregation, with the attributes it is aggregated on.</summary>
    public sealed class AggregationDimension : ModelComponent, ICloneable
    {
        #region Fields
        internal string cubeDimensionID;
        internal AggregationAttributeCollection attributes;
        #endregion

        /// <summary>Creates an empty object.</summary>
        public AggregationDimension()
        {
            attributes = new AggregationAttributeCollection(this);
        }

        /// <summary>Creates the object for the ID.</summary>
        public AggregationDimension(string cubeDimensionId)
        {
            cubeDimensionID = cubeDimensionId;
            attributes = new AggregationAttributeCollection(this);
        }

        /// <summary>The ID of the object this one stands for.</summary>
        public string CubeDimensionID
        {
            get { return cubeDimensionID; }
            set { cubeDimensionID = Utils.Trim(value); }
        }

        protected internal override string FriendlyName
        {
            get { return cubeDimensionID; }
        }

        protected internal override string KeyForCollection
        {
            get { return cubeDimensionID; }
        }

        /// <summary>The attributes the aggregation is built on.</summary>
        public AggregationAttributeCollection Attributes
        {
            get { return attributes; }
        }

        /// <summary>Makes a copy.</summary>
        public AggregationDimension Clone()
        {
            AggregationDimension copy = new AggregationDimension(cubeDimensionID);
            CopyTo(copy);
            attributes.CopyTo(copy.attributes);
            return copy;
        }

        object ICloneable.Clone()
        {
            return Clone();
        }
    }
}
