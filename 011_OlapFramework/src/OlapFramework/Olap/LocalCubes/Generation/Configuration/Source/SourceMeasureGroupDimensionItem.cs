using System;
using System.Xml.Serialization;
using Microsoft.AnalysisServices;

using FrameworkBase.Exceptions;


using OlapFramework.Olap.LocalCubes.Generation.Configuration.Source.Actions;
using OlapFramework.Olap.LocalCubes.Generation.Configuration.Destination;
using OlapFramework.Olap.LocalCubes.Generation.Configuration.Attributes;


namespace OlapFramework.Olap.LocalCubes.Generation.Configuration.Source
    {
    /// <summary>
    /// Represents an OLAP source measure group dimension.
    /// </summary>
    [global::System.Serializable]
    [XmlTagName("SourceMeasureGroupDimension")]
public class SourceMeasureGroupDimensionItem : SourceObjectBase
        {
        #region Attributes
        /// <summary>
        /// The destination measure group dimension.
        /// </summary>
        private DestinationMeasureGroupDimensionItem _Destination;
        /// <summary>
        /// The dimension name.
        /// </summary>
        private string _DimensionName;
        /// <summary>
        /// The assigned dimension.
        /// </summary>
        [NonSerialized]
	private MeasureGroupDimension aDimension;
        /// <summary>
        /// The dimension type.
        /// </summary>
        private MeasureGroupDimensionItemType _Type;
        #endregion Attributes
        #region Constructors
        /// <summary>
        /// Creates a new source measure group dimension object.
        /// </summary>
        public SourceMeasureGroupDimensionItem()
            : base()
            {
            }
        /// <summary>
        /// Creates a new source measure group dimension object.
        /// </summary>
        /// <param name="aDimension">The assigned dimension.</param>
        public SourceMeasureGroupDimensionItem(MeasureGroupDimension aDimension)
            : base()
            {
            // A null dimension leaves DimensionName null and Type at its default value.
            if ((this.aDimension = aDimension) != null)
                {
                // The name comes from the underlying cube dimension, not from the measure group
                // dimension object.
                _DimensionName = (aDimension).Dimension.Name;
                // An "is" test also matches derived types, so a class deriving from one listed
                // earlier is classified as that earlier kind. Keep the more specific kinds ahead
                // of Regular. Any type not listed, for example a data mining dimension, throws
                // ExceptionFramework.
                if ((this.aDimension) is DegenerateMeasureGroupDimension)
                    _Type = MeasureGroupDimensionItemType.mgditDegenerate;
                else if ((this.aDimension) is ReferenceMeasureGroupDimension)
                    _Type = MeasureGroupDimensionItemType.mgditReference;
                else if ((this.aDimension) is RegularMeasureGroupDimension)
                    _Type = MeasureGroupDimensionItemType.mgditRegular;
                else if ((this.aDimension) is ManyToManyMeasureGroupDimension)
                    _Type = MeasureGroupDimensionItemType.mgditManyToMany;
                else
                    throw new ExceptionFramework(string.Format("Unknown dimension type {0}.",this.aDimension.GetType().FullName));
                }
            }
        #endregion Constructors
        #region Properties
        /// <summary>
        /// Returns destination part of current source dimension object.
        /// </summary>
        public DestinationMeasureGroupDimensionItem Destination
            {
            get
                {
                // Created on first read with this item as its source.
                if (_Destination == null)
                    _Destination = new DestinationMeasureGroupDimensionItem(this);
                return _Destination;
                }
            set
                {
                _Destination = value;
                }
            }
        /// <summary>
        /// Returns a textual description/identification of a source measure group dimension.
        /// </summary>
        /// <returns>A textual description/identification of a source measure group dimension.</returns>
        public override string ToString()
            {
            return _DimensionName;
            }
        /// <summary>
        /// Returns dimension of current source dimension object.
        /// </summary>
        public MeasureGroupDimension Dimension
            {
            get
                {
                // There is no lookup by name here. The field is not serialized, so after loading
                // from XML this is null and only DimensionName and Type are available.
                return aDimension;
                }
            }
        /// <summary>
        /// Returns dimension name of current source dimension object.
        /// </summary>
        [XmlSave]
        public string DimensionName
            {
            get
                {
                return _DimensionName;
                }
            set
                {
                _DimensionName = value;
                }
            }
        /// <summary>
        /// Returns type of current source dimension object.
        /// </summary>
        [XmlSave]
        public MeasureGroupDimensionItemType Type
            {
            get
                {
                // Set from the runtime class in the constructor, or restored from XML. Nothing
                // checks it against Dimension.
                return _Type;
                }
            set
                {
                _Type = value;
                }
            }
        #endregion Properties
        }
    }
