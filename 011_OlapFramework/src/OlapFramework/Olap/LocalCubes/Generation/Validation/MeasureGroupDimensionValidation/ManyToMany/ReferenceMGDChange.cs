/*
 * Change for a measure group dimension whose intermediate dimension is missing. It offers one
 * ManyToManyDimensionRmgdAction.
 */
using OlapFramework.Olap.LocalCubes.Generation.Configuration.Destination;

namespace OlapFramework.Olap.LocalCubes.Generation.Validation.MeasureGroupDimensionValidation.ManyToMany
{
    public class ReferenceMGDChange : ChangeBase
    {
        #region Fields

        private readonly DestinationMeasureGroupDimensionItem dimension;

        #endregion

        #region Constructors

        public ReferenceMGDChange(DestinationMeasureGroupDimensionItem aDimension)
        {
            dimension = aDimension;
            // Registered as both the sole action and DefaultAction, so a request with no handler
            // selects it.
            Actions.Add(DefaultAction = new ManyToManyDimensionRmgdAction(aDimension));
        }
        #endregion

        #region Methods

        public override string Caption
        {
            // The caption names the dimension item's Name and is built on each read.
            get { return string.Format("Intermediate dimension for '{0}' dimension is not found.", dimension.Name); }
        }
        #endregion
    }
}
