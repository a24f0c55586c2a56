// Stand-in for the AMO core (Microsoft.AnalysisServices): RegularMeasureGroupDimension, a dimension joined to a measure group through its granularity attributes.
namespace Microsoft.AnalysisServices
{
    using System;

    /// <summary>A dimension joined to a measure group through its granularity attributes.</summary>
    public sealed class RegularMeasureGroupDimension : MeasureGroupDimension
    {
        #region Fields
        private readonly MeasureGroupAttributeCollection attributes;
        #endregion

        /// <summary>Creates an object without cube dimension.</summary>
        public RegularMeasureGroupDimension()
        {
            attributes = new MeasureGroupAttributeCollection(this);
        }

        /// <summary>Creates the measure group dimension for the cube dimension.</summary>
        public RegularMeasureGroupDimension(string cubeDimensionId) : base(cubeDimensionId)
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
            RegularMeasureGroupDimension copy = new RegularMeasureGroupDimension();
            CopyTo(copy);
            attributes.CopyTo(copy.attributes);
            return copy;
        }

        /// <summary>Checks the dimension and its attributes.</summary>
        public override bool Validate(ValidationErrorCollection errors, bool includeDetailedErrors, ServerEdition serverEdition)
        {
            if (!base.Validate(errors, includeDetailedErrors, serverEdition))
            {
                return false;
            }
            int count = errors.Count;
            foreach (MeasureGroupAttribute attribute in attributes)
            {
                attribute.Validate(errors, includeDetailedErrors, serverEdition);
            }
            return count == errors.Count;
        }
    }
}
