// Stand-in for the AMO core (Microsoft.AnalysisServices): DegenerateMeasureGroupDimension, a dimension whose attributes come from the fact table of the measure group itself.
namespace Microsoft.AnalysisServices
{
    using System;

    /// <summary>A dimension whose attributes come from the fact table of the measure group itself.</summary>
    public sealed class DegenerateMeasureGroupDimension : MeasureGroupDimension
    {
        #region Fields
        private readonly MeasureGroupAttributeCollection attributes;
        #endregion

        /// <summary>Creates an object without cube dimension.</summary>
        public DegenerateMeasureGroupDimension()
        {
            attributes = new MeasureGroupAttributeCollection(this);
        }

        /// <summary>Creates the measure group dimension for the cube dimension.</summary>
        public DegenerateMeasureGroupDimension(string cubeDimensionId) : base(cubeDimensionId)
        {
            attributes = new MeasureGroupAttributeCollection(this);
        }

        /// <summary>The attributes the dimension joins the fact table on.</summary>
        public MeasureGroupAttributeCollection Attributes
        {
            get { return attributes; }
        }

        /// <summary>Makes a copy without an owner.</summary>
        public override MeasureGroupDimension Clone()
        {
            DegenerateMeasureGroupDimension copy = new DegenerateMeasureGroupDimension();
            CopyTo(copy);
            attributes.CopyTo(copy.attributes);
            return copy;
        }
    }
}
