// Stand-in for the AMO core (Microsoft.AnalysisServices): AggregationDesign, an aggregation design of a measure group.
namespace Microsoft.AnalysisServices
{
    using System;
    using System.Collections;
    using System.ComponentModel;
    using System.Xml;
    using System.Xml.Serialization;

    /// <summary>An aggregation design of a measure group.</summary>
    public sealed class AggregationDesign : MajorObject, ICloneable
    {
        #region Fields
        internal AggregationCollection aggregations;
        internal AggregationDesignDimensionCollection dimensions;
        internal long estimatedRows = 0;
        #endregion

        private void Initialize()
        {
            aggregations = new AggregationCollection(this);
            dimensions = new AggregationDesignDimensionCollection(this);
        }

        /// <summary>Creates an object without ID and name.</summary>
        public AggregationDesign()
        {
            Initialize();
        }

        /// <summary>Creates an object with the name and the ID.</summary>
        public AggregationDesign(string name, string id) : base(name, id)
        {
            Initialize();
        }

        #region Properties
        /// <summary>The owner.</summary>
        [Browsable(false), XmlIgnore]
        public new MeasureGroup Parent
        {
            get { return (MeasureGroup)base.Parent; }
        }
        /// <summary>The owner, or null.</summary>
        internal MeasureGroup ParentOrNull
        {
            get { return (MeasureGroup)base.Parent; }
        }

        /// <summary>The owner; an exception when there is none.</summary>
        internal MeasureGroup ParentOrException
        {
            get
            {
                if (base.Parent == null)
                {
                    throw Utils.CreateParentMissingException(this, typeof(MeasureGroup));
                }
                return (MeasureGroup)base.Parent;
            }
        }

        /// <summary>The database the object lives in.</summary>
        [Browsable(false), XmlIgnore]
        public Database ParentDatabase
        {
            get { return AncestorGet<Database>(); }
        }

        /// <summary>The server the object lives on.</summary>
        [Browsable(false), XmlIgnore]
        public Server ParentServer
        {
            get { return AncestorGet<Server>(); }
        }
        /// <summary>The aggregations.</summary>
        public AggregationCollection Aggregations
        {
            get { return aggregations; }
        }

        /// <summary>The dimensions.</summary>
        public AggregationDesignDimensionCollection Dimensions
        {
            get { return dimensions; }
        }

        /// <summary>The estimated rows.</summary>
        public long EstimatedRows
        {
            get { return estimatedRows; } set { estimatedRows = value; }
        }

        #endregion

        #region Copy
        /// <summary>Makes a copy without an owner: ID, name, description and annotations.</summary>
        protected internal override MajorObject Clone(bool forceBodyLoading)
        {
            MajorObject obj = new AggregationDesign();
            CopyTo(obj, forceBodyLoading);
            return obj;
        }

        object ICloneable.Clone()
        {
            return Clone(true);
        }
        #endregion
    }
}
