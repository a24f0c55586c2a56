/*
 * Event data for a command on a business object. The caller supplies the command name and display
 * data. ChangedData and DependetData start as empty collections that handlers fill, and ShowErrors
 * is a flag handlers may set.
 */
using FrameworkBase.Business;
using FrameworkBase.Collections;

namespace FormsFramework.Common.EventArguments
{
    /// <summary>
    /// Summary description for EventArgsBOButtonClick.
    /// </summary>
    public class EventArgsBOButtonClick : EventArgsBOBase
    {
        /// <summary>
        /// Created per instance and exposed without a setter, so handlers add entries to it rather
        /// than replacing it.
        /// </summary>
        private readonly NameValueCollectionEx mChangedData = new NameValueCollectionEx();
        private readonly string mCommandName;
        private readonly NameValueCollectionEx mDependetData = new NameValueCollectionEx();
        /// <summary>
        /// Unlike the two collections beside it, this one is not created here. It holds whatever
        /// the caller passed, null included.
        /// </summary>
        private readonly NameValueCollectionEx mDisplayData;
        /// <summary>
        /// Defaults to false until a handler sets it.
        /// </summary>
        private bool mShowErrors;

        public EventArgsBOButtonClick(IBusinessObject aBusinessObject, string aCommandName, NameValueCollectionEx aDisplayData)
        : base(aBusinessObject)
        {
            mCommandName = aCommandName;
            mDisplayData = aDisplayData;
            return;
        }

        public NameValueCollectionEx ChangedData
        {
            get
            {
                return mChangedData;
            }
        }

        public string CommandName
        {
            get
            {
                return mCommandName;
            }
        }

        public NameValueCollectionEx DependetData
        {
            get
            {
                return mDependetData;
            }
        }

        public NameValueCollectionEx DisplayData
        {
            get
            {
                return mDisplayData;
            }
        }

        public bool ShowErrors
        {
            get
            {
                return mShowErrors;
            }
            set
            {
                mShowErrors = value;
            }
        }
    }
}
