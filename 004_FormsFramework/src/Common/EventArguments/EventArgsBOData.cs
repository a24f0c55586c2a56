/*
 * Event data pairing a business object with two collections supplied by the caller: one for editor
 * enabled states and one for display data. Both are exposed read-only.
 */
using FrameworkBase.Business;
using FrameworkBase.Collections;

namespace FormsFramework.Common.EventArguments
{
    /// <summary>
    /// Summary description for EventArgsBOData.
    /// </summary>
    public class EventArgsBOData : EventArgsBOBase
    {
        private readonly NameValueCollectionEx mDisplayData;
        private readonly NameValueCollectionEx mEditorsEnabled;

        /// <summary>
        /// Note the parameter order: the editors-enabled collection comes before display data. Both
        /// are stored as given, with no null check.
        /// </summary>
        public EventArgsBOData(IBusinessObject aBusinessObject, NameValueCollectionEx aEditorsEnabled, NameValueCollectionEx aDisplayData)
        : base(aBusinessObject)
        {
            mDisplayData = aDisplayData;
            mEditorsEnabled = aEditorsEnabled;
        }

        public NameValueCollectionEx DisplayData
        {
            get
            {
                return mDisplayData;
            }
        }

        public NameValueCollectionEx EditorsEnabled
        {
            get
            {
                return mEditorsEnabled;
            }
        }
    }
}
