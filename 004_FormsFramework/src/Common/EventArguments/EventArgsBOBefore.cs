/*
 * Event data for a business object plus a CancelRequire flag that handlers can set.
 */
using FrameworkBase.Business;

namespace FormsFramework.Common.EventArguments
{
    /// <summary>
    /// Summary description for EventArgsBOBefore.
    /// </summary>
    public class EventArgsBOBefore : EventArgsBOBase
    {
        /// <summary>
        /// Starts false. Every handler gets the same instance, so a later handler can overwrite the
        /// value an earlier one set.
        /// </summary>
        private bool mCancelRequire;

        public EventArgsBOBefore(IBusinessObject aBusinessObject)
        : base(aBusinessObject)
        {
        }

        public bool CancelRequire
        {
            get
            {
                return mCancelRequire;
            }
            set
            {
                mCancelRequire = value;
            }
        }
    }
}
