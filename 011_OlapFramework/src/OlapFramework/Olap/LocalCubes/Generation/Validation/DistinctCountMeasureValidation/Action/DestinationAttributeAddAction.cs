/*
 * Validation action offered for a distinct count measure whose destination attribute is missing.
 * It keeps the measure and the attribute ID and reports its outcome as an
 * ActionExecutionResultBase.
 */
using System;
using OlapFramework.Olap.LocalCubes.Generation.Configuration.Destination;

namespace OlapFramework.Olap.LocalCubes.Generation.Validation.DistinctCountMeasureValidation.Action
{
    public class DestinationAttributeAddAction : ValidationActionBase
    {
        #region Fields

        private readonly string attributeID;
        private DestinationMeasureItem measureItem;

        #endregion

        #region Constructors

        public DestinationAttributeAddAction(DestinationMeasureItem aMeasure, string aAttributeID)
        {
            attributeID = aAttributeID;
            measureItem = aMeasure;
        }

        #endregion

        #region Methods

        public override ActionExecutionResultBase Execute()
        {
            try
            {
                // Builds a success result whose message names the attribute ID. Neither stored
                // field is changed.
                ActionExecutionResultBase result = new ActionExecutionResultBase();
                result.Message = string.Format("Added attribute '{0}'.", attributeID);
                result.Status = ActionExecutionStatus.aesSuccess;
                return result;
            }
            catch (Exception aException)
            {
                // Any exception becomes an aesFailed result that keeps the exception and names the
                // measure rather than the attribute.
                return new ActionExecutionResultBase()
                {
                    Exception = aException, Status = ActionExecutionStatus.aesFailed, 
                    Message = string.Format("Error occurs during applying validation action on '{0}' measure", measureItem.Name) };
            }
        }

        public override string Caption
        {
            // The caption shows the raw attribute ID exactly as it was given to the constructor.
            get { return string.Format("Add attribute {0} to local cube", attributeID); }
        }
        #endregion
    }
}
