// Stand-in for the AMO core (Microsoft.AnalysisServices): MeasureGroupDimension, the base of the dimensions of a measure group.
namespace Microsoft.AnalysisServices
{
    using System;
    using System.ComponentModel;
    using System.Xml.Serialization;

    /// <summary>The base of the dimensions of a measure group.</summary>
    public abstract class MeasureGroupDimension : ModelComponent, ICloneable
    {
        #region Fields
        internal string cubeDimensionID;
        #endregion

        /// <summary>Creates an object without cube dimension.</summary>
        protected MeasureGroupDimension()
        {
        }

        /// <summary>Creates the measure group dimension for the cube dimension.</summary>
        protected MeasureGroupDimension(string cubeDimensionId)
        {
            cubeDimensionID = cubeDimensionId;
        }

        #region Properties
        /// <summary>The ID of the cube dimension.</summary>
        public string CubeDimensionID
        {
            get { return cubeDimensionID; }
            set { cubeDimensionID = Utils.Trim(value); }
        }

        /// <summary>The measure group.</summary>
        [Browsable(false), XmlIgnore]
        public new MeasureGroup Parent
        {
            get { return (MeasureGroup)base.Parent; }
        }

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

        internal Cube ParentCubeOrNull
        {
            get { return Parent == null ? null : Parent.Parent; }
        }

        internal Cube ParentCubeOrException
        {
            get
            {
                Cube cube = ParentOrException.Parent;
                if (cube == null)
                {
                    throw Utils.CreateParentMissingException(this, typeof(Cube));
                }
                return cube;
            }
        }

        /// <summary>The cube dimension.</summary>
        [Browsable(false), XmlIgnore]
        public CubeDimension CubeDimension
        {
            get { return CubeDimensionOrNull; }
        }

        internal CubeDimension CubeDimensionOrNull
        {
            get
            {
                Cube cube = ParentCubeOrNull;
                return cube == null || cubeDimensionID == null ? null : cube.Dimensions.Find(cubeDimensionID);
            }
        }

        internal CubeDimension CubeDimensionOrException
        {
            get { return ParentCubeOrException.Dimensions[cubeDimensionID]; }
        }

        /// <summary>The database dimension of the cube dimension.</summary>
        [Browsable(false), XmlIgnore]
        public Dimension Dimension
        {
            get { return DimensionOrNull; }
        }

        internal Dimension DimensionOrNull
        {
            get
            {
                CubeDimension dimension = CubeDimensionOrNull;
                return dimension == null ? null : dimension.DimensionOrNull;
            }
        }

        internal Dimension DimensionOrException
        {
            get { return CubeDimensionOrException.DimensionOrException; }
        }

        protected internal override string FriendlyName
        {
            get
            {
                CubeDimension dimension = CubeDimensionOrNull;
                return dimension == null ? cubeDimensionID : dimension.Name;
            }
        }

        protected internal override string KeyForCollection
        {
            get { return cubeDimensionID; }
        }
        #endregion

        #region Methods
        /// <summary>Makes a copy without an owner.</summary>
        public abstract MeasureGroupDimension Clone();

        /// <summary>Copies the cube dimension ID and the annotations.</summary>
        public MeasureGroupDimension CopyTo(MeasureGroupDimension obj)
        {
            base.CopyTo(obj);
            obj.cubeDimensionID = cubeDimensionID;
            return obj;
        }

        /// <summary>Tells whether the other dimension joins the measure group the same way.</summary>
        internal virtual bool HasSameDimensionalityAndGranularity(MeasureGroupDimension obj)
        {
            return obj != null && obj.GetType() == GetType() && Utils.AreTrimmedIDsEqual(cubeDimensionID, obj.cubeDimensionID);
        }

        /// <summary>Checks that the cube dimension is known.</summary>
        public override bool Validate(ValidationErrorCollection errors, bool includeDetailedErrors, ServerEdition serverEdition)
        {
            if (ParentCubeOrNull != null && CubeDimensionOrNull == null)
            {
                errors.Add(this, ValidationSR.ReferenceIsInvalid(SR.CubeDimension, cubeDimensionID, "CubeDimensionID"));
                return false;
            }
            return true;
        }

        object ICloneable.Clone()
        {
            return Clone();
        }
        #endregion
    }
}
