/*
 * Carries the answer to a change request: a status, the chosen action and any exception. Both
 * constructors leave the status at chSuccess. The static CancelChange and StopChange properties
 * build a new instance on every read, with their status set and no selected action.
 */
using System;

namespace OlapFramework.Olap.LocalCubes.Generation.Validation
{
    public class ChangeRequestResult
    {
        #region Fields

        private Exception exception;
        private ValidationActionBase selectedAction;
        private ChangeStatus status;

        #endregion

        #region Constructors

        public ChangeRequestResult()
        {
            Status = ChangeStatus.chSuccess;
        }

        /// <summary>
        /// Chains to the parameterless constructor first, so a result that carries an action always
        /// starts as chSuccess.
        /// </summary>
        public ChangeRequestResult(ValidationActionBase aAction) : this()
        {
            SelectedAction = aAction;
        }

        #endregion

        #region Properties

        /// <summary>
        /// This is publicly settable, unlike SelectedAction and Status, which only these
        /// constructors and factory properties write.
        /// </summary>
        public Exception Exception
        {
            get { return exception; }
            set { exception = value; }
        }

        public ValidationActionBase SelectedAction
        {
            get { return selectedAction; }
            private set { selectedAction = value; }
        }

        public ChangeStatus Status
        {
            get { return status; }
            private set { status = value; }
        }

        #endregion

        #region Static Methods

        public static ChangeRequestResult CancelChange
        {
            get
            {
                ChangeRequestResult result = new ChangeRequestResult();
                result.Status = ChangeStatus.chCancel;
                return result;
            }
        }

        public static ChangeRequestResult StopChange
        {
            get
            {
                ChangeRequestResult result = new ChangeRequestResult();
                result.Status = ChangeStatus.chStop;
                return result;
            }
        }

        #endregion
    }
}
