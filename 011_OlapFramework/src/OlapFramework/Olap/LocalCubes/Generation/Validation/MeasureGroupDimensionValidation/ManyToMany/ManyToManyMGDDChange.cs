/*
 * Change raised when the intermediate dimension of a many-to-many measure group dimension is
 * missing. It offers one ManyToManyDimensionRmgdAction.
 */
using OlapFramework.Olap.LocalCubes.Generation.Configuration.Destination;

namespace OlapFramework.Olap.LocalCubes.Generation.Validation.MeasureGroupDimensionValidation.ManyToMany
{
    public class ManyToManyMGDDChange : ChangeBase
    {
        #region Fields

        private readonly DestinationMeasureGroupDimensionItem dimension;

        #endregion

        #region Constructors

        public ManyToManyMGDDChange(DestinationMeasureGroupDimensionItem aDimension)
        {
            dimension = aDimension;
            // The action is added to the list but not assigned to DefaultAction, so DefaultAction
            // stays null for this change.
            Actions.Add(new ManyToManyDimensionRmgdAction(aDimension));
        }
        #endregion

        #region Methods

        public override string Caption
        {
            get { return string.Format("Intermediate dimension for '{0}' dimension is not found.", dimension.Name); }
        }
        #endregion
    }
}
