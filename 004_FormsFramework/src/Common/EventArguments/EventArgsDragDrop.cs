/*
 * Event data for a drag-and-drop between business objects: the object being dragged and the object
 * it is dropped on, both set at construction.
 */
using System;
using FrameworkBase.Business;

namespace FormsFramework.Common.EventArguments
{
    /// <summary>
    /// Summary description for EventArgsDragDrop.
    /// </summary>
    public class EventArgsDragDrop : EventArgs
    {
        private readonly IBusinessObject mBusinessObjectDrag;
        private readonly IBusinessObject mBusinessObjectTarget;

        /// <summary>
        /// Neither argument is checked for null.
        /// </summary>
        public EventArgsDragDrop(IBusinessObject aBusinessObjectDrag, IBusinessObject aBusinessObjectTarget)
        {
            mBusinessObjectDrag = aBusinessObjectDrag;
            mBusinessObjectTarget = aBusinessObjectTarget;
            return;
        }

        public IBusinessObject BusinessObjectDrag
        {
            get
            {
                return mBusinessObjectDrag;
            }
        }

        public IBusinessObject BusinessObjectTarget
        {
            get
            {
                return mBusinessObjectTarget;
            }
        }
    }
}
