/*
 * Change raised when a measure has no time dimension. Its one action, removing the measure, is
 * also the default.
 */
using OlapFramework.Olap.LocalCubes.Generation.Configuration.Destination;
using OlapFramework.Olap.LocalCubes.Generation.Validation.DistinctCountMeasureValidation.Action;

namespace OlapFramework.Olap.LocalCubes.Generation.Validation.DistinctCountMeasureValidation.Changes
{
    /// <summary>
    /// Change for measure. When time dimention is not found
    /// </summary>
    public class TimeDimentionChange : ChangeBase
    {
        #region Fields

        private DestinationMeasureItem measure;

        #endregion

        #region Constructors

        public TimeDimentionChange(DestinationMeasureItem aMeasure)
        {
            measure = aMeasure;
            // Because this action is the default, a request with no subscribed handler selects
            // this removal.
            Actions.Add(DefaultAction = new MeasureRemoveAction(aMeasure));
        }
        #endregion

        #region Methods

        public override string Caption
        {
            get 
            { 
                // Formatted on every read, so the caption needs SourceMeasure and its Measure to
                // be non-null.
                return string.Format("Time dimention is not found for measure {0}", measure.SourceMeasure.Measure.Name);
            }
        }
        #endregion
    }
}
