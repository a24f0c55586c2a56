/*
 * Change raised for a measure that has no account dimension; its only remedy is removing the
 * measure.
 */
using OlapFramework.Olap.LocalCubes.Generation.Configuration.Destination;
using OlapFramework.Olap.LocalCubes.Generation.Validation.DistinctCountMeasureValidation.Action;

namespace OlapFramework.Olap.LocalCubes.Generation.Validation.DistinctCountMeasureValidation.Changes
{
    /// <summary>
    /// Change for measure, which does not have account dimention
    /// </summary>
    public class AccountDimentionChange : ChangeBase
    {
        #region Fields

        private DestinationMeasureItem measure;

        #endregion

        #region Constructors

        public AccountDimentionChange(DestinationMeasureItem aMeasure)
        {
            measure = aMeasure;
            // The assignment expression yields the new action, so one MeasureRemoveAction instance
            // is both the sole list entry and the default chosen when no handler answers the
            // request.
            Actions.Add(DefaultAction = new MeasureRemoveAction(aMeasure));
        }

        #endregion

        #region Methods

        public override string Caption
        {
            get { return string.Format("Account dimention is not found for measure {0}", measure.SourceMeasure.Measure.Name); }
        }
        #endregion
    }
}
