/*
 * Event data for a change of selected row. It carries the newly selected business object, the
 * previously selected one and an ActionCollection, all set at construction and read-only.
 */
using FormsFramework.Common.Actions;
using FrameworkBase.Business;

namespace FormsFramework.Common.EventArguments
{
    /// <summary>
    /// Summary description for EventArgsRowChanged.
    /// </summary>
    public class EventArgsRowChanged : System.EventArgs
    {
        private readonly ActionCollection mActions;
        private readonly IBusinessObject mBusinessObjectSelected;
        private readonly IBusinessObject mBusinessObjectLastSelected;

        /// <summary>
        /// The new selection comes before the last one, and both are IBusinessObject, so swapped
        /// arguments still compile. Neither is checked for null.
        /// </summary>
        public EventArgsRowChanged(IBusinessObject aBusinessObjectSelected, IBusinessObject aBusinessObjectLastSelected, ActionCollection aActions)
        {
            mBusinessObjectSelected = aBusinessObjectSelected;
            mBusinessObjectLastSelected = aBusinessObjectLastSelected;
            mActions = aActions;
            return;
        }

        public ActionCollection Actions
        {
            get
            {
                return mActions;
            }
        }

        public IBusinessObject BusinessObjectSelected
        {
            get
            {
                return mBusinessObjectSelected;
            }
        }

        public IBusinessObject BusinessObjectLastSelected
        {
            get
            {
                return mBusinessObjectLastSelected;
            }
        }
    }
}
