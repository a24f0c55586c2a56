/*
 * Abstract base for event data carrying one business object, set at construction and exposed
 * read-only. The argument classes here extend it with command, value or cancel data.
 */
using System;
using FrameworkBase.Business;

namespace FormsFramework.Common.EventArguments
{
    /// <summary>
    /// Summary description for EventArgsBOBase.
    /// </summary>
    public abstract class EventArgsBOBase : EventArgs
    {
        /// <summary>
        /// Stored as given, with no null check.
        /// </summary>
        private readonly IBusinessObject mBusinessObject;

        protected EventArgsBOBase(IBusinessObject aBusinessObject)
        {
            mBusinessObject = aBusinessObject;
            return;
        }

        public IBusinessObject BusinessObject
        {
            get
            {
                return mBusinessObject;
            }
        }
    }
}
