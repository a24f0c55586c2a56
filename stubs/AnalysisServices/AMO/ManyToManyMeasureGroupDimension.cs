// Stand-in for the AMO core (Microsoft.AnalysisServices): ManyToManyMeasureGroupDimension, a dimension joined to a measure group through an intermediate measure group.
namespace Microsoft.AnalysisServices
{
    using System;

    /// <summary>A dimension joined to a measure group through an intermediate measure group.</summary>
    public sealed class ManyToManyMeasureGroupDimension : MeasureGroupDimension
    {
        #region Fields
        private string measureGroupID;
        private string directSlice;
        #endregion

        /// <summary>Creates an object without cube dimension.</summary>
        public ManyToManyMeasureGroupDimension()
        {
        }

        /// <summary>Creates the dimension of the cube dimension, joined through the intermediate measure group.</summary>
        public ManyToManyMeasureGroupDimension(string cubeDimensionId, string measureGroupId) : base(cubeDimensionId)
        {
            measureGroupID = measureGroupId;
        }

        /// <summary>The MDX tuple that limits the dimension's members read directly.</summary>
        public string DirectSlice
        {
            get { return directSlice; }
            set { directSlice = value; }
        }

        /// <summary>The intermediate measure group, or null.</summary>
        [System.Xml.Serialization.XmlIgnore]
        public MeasureGroup MeasureGroup
        {
            get
            {
                Cube cube = ParentCubeOrNull;
                return cube == null || measureGroupID == null ? null : cube.MeasureGroups.Find(measureGroupID);
            }
        }

        /// <summary>The ID of the intermediate measure group.</summary>
        public string MeasureGroupID
        {
            get { return measureGroupID; }
            set { measureGroupID = Utils.Trim(value); }
        }

        /// <summary>Makes a copy without an owner.</summary>
        public override MeasureGroupDimension Clone()
        {
            ManyToManyMeasureGroupDimension copy = new ManyToManyMeasureGroupDimension();
            CopyTo(copy);
            copy.measureGroupID = measureGroupID;
            copy.directSlice = directSlice;
            return copy;
        }

        /// <summary>Also compares the intermediate measure group.</summary>
        internal override bool HasSameDimensionalityAndGranularity(MeasureGroupDimension obj)
        {
            ManyToManyMeasureGroupDimension other = obj as ManyToManyMeasureGroupDimension;
            return base.HasSameDimensionalityAndGranularity(obj) && Utils.AreTrimmedIDsEqual(measureGroupID, other.measureGroupID);
        }
    }
}
