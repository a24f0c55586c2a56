/*
 * Event data for a field about to change on a business object. It holds the object, field name,
 * old value and new value, all read-only, plus a settable Cancel flag. Unlike the other argument
 * classes here, it does not derive from EventArgs.
 */
using FrameworkBase.Business;

namespace FormsFramework.Common.EventArguments
{
    /// <summary>
    /// Аргументы события - Начало изменения
    /// </summary>
    public class EventArgsCellValueChanging
    {
        private readonly IBusinessObject mBusinessObject;
        /// <summary>
        /// Its initial value comes from the constructor rather than defaulting to false.
        /// </summary>
        private bool mCancel;
        private readonly string mFieldName;
        private readonly object mNewValue;
        private readonly object mOldValue;

        /// <summary>
        /// The new value comes before the old value, and both are typed object. A call site that
        /// swaps them still compiles.
        /// </summary>
        public EventArgsCellValueChanging(IBusinessObject aBusinessObject, bool aCancel, string aFieldName, object aNewValue, object aOldValue)
        {
            mBusinessObject = aBusinessObject;
            mCancel = aCancel;
            mFieldName = aFieldName;
            mNewValue = aNewValue;
            mOldValue = aOldValue;
            return;
        }

        public IBusinessObject BusinessObject
        {
            get
            {
                return mBusinessObject;
            }
        }

        public bool Cancel
        {
            get
            {
                return mCancel;
            }
            set
            {
                mCancel = value;
                return;
            }
        }

        public string FieldName
        {
            get
            {
                return mFieldName;
            }
        }

        public object NewValue
        {
            get
            {
                return mNewValue;
            }
        }

        public object OldValue
        {
            get
            {
                return mOldValue;
            }
        }
    }
}
