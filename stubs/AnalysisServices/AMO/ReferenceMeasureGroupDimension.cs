// Stand-in for the AMO core (Microsoft.AnalysisServices): ReferenceMeasureGroupDimension, a dimension joined to a measure group through another dimension.
namespace Microsoft.AnalysisServices
{
    using System;

    /// <summary>A dimension joined to a measure group through another dimension.</summary>
    public sealed class ReferenceMeasureGroupDimension : MeasureGroupDimension
    {
        #region Fields
        private string intermediateCubeDimensionID;
        private string intermediateGranularityAttributeID;
        private ReferenceDimensionMaterialization materialization = ReferenceDimensionMaterialization.Regular;
        #endregion

        /// <summary>Creates an object without cube dimension.</summary>
        public ReferenceMeasureGroupDimension()
        {
        }

        /// <summary>The ID of the cube dimension the join goes through.</summary>
        public string IntermediateCubeDimensionID
        {
            get { return intermediateCubeDimensionID; }
            set { intermediateCubeDimensionID = Utils.Trim(value); }
        }

        /// <summary>The ID of the attribute of the intermediate dimension the join uses.</summary>
        public string IntermediateGranularityAttributeID
        {
            get { return intermediateGranularityAttributeID; }
            set { intermediateGranularityAttributeID = Utils.Trim(value); }
        }

        /// <summary>The cube attribute of the intermediate dimension the join uses, or null.</summary>
        internal CubeAttribute IntermediateGranularityAttributeOrNull
        {
            get
            {
                Cube cube = ParentCubeOrNull;
                CubeDimension dimension = cube == null ? null : cube.Dimensions.Find(intermediateCubeDimensionID);
                return dimension == null ? null : dimension.Attributes.Find(intermediateGranularityAttributeID);
            }
        }

        /// <summary>Whether the join is stored.</summary>
        public ReferenceDimensionMaterialization Materialization
        {
            get { return materialization; }
            set { materialization = value; }
        }

        /// <summary>Makes a copy without an owner.</summary>
        public override MeasureGroupDimension Clone()
        {
            ReferenceMeasureGroupDimension copy = new ReferenceMeasureGroupDimension();
            CopyTo(copy);
            copy.intermediateCubeDimensionID = intermediateCubeDimensionID;
            copy.intermediateGranularityAttributeID = intermediateGranularityAttributeID;
            copy.materialization = materialization;
            return copy;
        }

        /// <summary>Also compares the intermediate dimension and attribute.</summary>
        internal override bool HasSameDimensionalityAndGranularity(MeasureGroupDimension obj)
        {
            ReferenceMeasureGroupDimension other = obj as ReferenceMeasureGroupDimension;
            return base.HasSameDimensionalityAndGranularity(obj) && Utils.AreTrimmedIDsEqual(intermediateCubeDimensionID, other.intermediateCubeDimensionID) && Utils.AreTrimmedIDsEqual(intermediateGranularityAttributeID, other.intermediateGranularityAttributeID);
        }
    }
}
