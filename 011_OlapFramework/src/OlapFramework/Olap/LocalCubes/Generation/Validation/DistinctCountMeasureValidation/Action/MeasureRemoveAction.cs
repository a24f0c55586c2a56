/*
 * Validation action that drops a destination measure from the local cube by clearing its Selected
 * flag. It then reports the outcome as an ActionExecutionResultBase.
 */
using System;
using OlapFramework.Olap.LocalCubes.Generation.Configuration.Destination;

namespace OlapFramework.Olap.LocalCubes.Generation.Validation.DistinctCountMeasureValidation.Action
{
    public class MeasureRemoveAction : ValidationActionBase
    {
        #region Fields

        private readonly DestinationMeasureItem measureItem;

        #endregion

        #region Constructors

        public MeasureRemoveAction(DestinationMeasureItem aMeasure)
        {
            measureItem = aMeasure;
        }

        #endregion

        #region Methods

        public override ActionExecutionResultBase Execute()
        {
            try
            {
                // This is the only state the action changes, and it is made on the measure object
                // passed to the constructor.
                measureItem.Selected = false;
                var result = new ActionExecutionResultBase();
                result.Message = string.Format("Removed measure '{0}'.", measureItem.Name);
                // Success is reported with aesStop here, unlike the add action, which returns
                // aesSuccess.
                result.Status = ActionExecutionStatus.aesStop;
                return result;
            }
            catch (Exception aException)
            {
                // An exception becomes an aesFailed result that carries the exception and names
                // the measure.
                return new ActionExecutionResultBase()
                {
                    Exception = aException,
                    Status = ActionExecutionStatus.aesFailed,
                    Message = string.Format("Error occurs during applying validation action on '{0}' measure", measureItem.Name)
                };
            }
        }

        public override string Caption
        {
            // The caption names the source cube measure, while the result message uses the
            // destination item's own Name.
            get { return string.Format("Exclude distinct count measure {0} from local cube", measureItem.SourceMeasure.Measure.Name); }
        }
        #endregion
    }
}
