/*
 * Extends EventArgsBOData with a column name and a value. A handler gets the business object, the
 * changed column, its value and both collections in one object.
 */
using FrameworkBase.Business;
using FrameworkBase.Collections;

namespace FormsFramework.Common.EventArguments
{
    /// <summary>
    /// Summary description for EventArgsBOValueChanged.
    /// </summary>
    public class EventArgsBOValueChanged : EventArgsBOData
    {
        private readonly string mColumn;
        private readonly object mValue;

        /// <summary>
        /// The two collections go to the base in its order, enabled first and display second.
        /// Column and value are then fixed for the life of the object.
        /// </summary>
        public EventArgsBOValueChanged(IBusinessObject aBusinessObject, string aColumn, object aValue, NameValueCollectionEx aEditorsEnabled, NameValueCollectionEx aDisplayData)
        : base(aBusinessObject, aEditorsEnabled, aDisplayData)
        {
            mColumn = aColumn;
            mValue = aValue;
            return;
        }

        public string Column
        {
            get
            {
                return mColumn;
            }
        }

        public object Value
        {
            get
            {
                return mValue;
            }
        }
    }
}
