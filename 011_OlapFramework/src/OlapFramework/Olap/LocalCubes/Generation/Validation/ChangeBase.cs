/*
 * Abstract base for a proposed validation change: it keeps the list of actions that can resolve
 * the change, the action used when nobody chooses, a status flag, and a caption each subclass
 * supplies.
 */
using System.Collections.Generic;

namespace OlapFramework.Olap.LocalCubes.Generation.Validation
{
    public abstract class ChangeBase
    {
        #region Fields

        private List<ValidationActionBase> actions;
        private ValidationActionBase defaultAction;
        private bool status;

        #endregion

        #region Constructors

        /// <summary>
        /// The list is created here and its setter is private, so subclass constructors add to this
        /// same list and it is never replaced.
        /// </summary>
        public ChangeBase()
        {
            actions = new List<ValidationActionBase>();
        }

        #endregion

        #region Properties

        public List<ValidationActionBase> Actions
        {
            get { return actions; }
            private set { actions = value; }
        }

        public ValidationActionBase DefaultAction
        {
            get { return defaultAction; }
            set { defaultAction = value; }
        }

        public bool Status
        {
            get { return status; }
            set { status = value; }
        }

        #endregion

        #region Methods

        public abstract string Caption
        {
            get;
        }

        #endregion
    }
}
