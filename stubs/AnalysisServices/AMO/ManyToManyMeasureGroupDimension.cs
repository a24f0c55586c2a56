// Stand-in for the AMO core (Microsoft.AnalysisServices): ManyToManyMeasureGroupDimension, a dimension joined to a measure group through an intermediate measure group.
namespace Microsoft.AnalysisServices
{
    using System;

    /// <summary>A dimension joined to a measure group through an intermediate measure group.</summary>
    public sealed class ManyToManyMeasureGroupDimension : MeasureGroupDimension
    {
        #region Fields
        private string measureGroupID;
        #endregion

        /// <summary>Creates an object without cube dimension.</summary>
        public ManyToManyMeasureGroupDimension()
        {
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
