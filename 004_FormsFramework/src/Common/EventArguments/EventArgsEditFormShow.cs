using System;
using FormsFramework.Windows.Forms.DMC;

namespace FormsFramework.Common.EventArguments
{
    /// <summary>
    /// Summary description for EventArgsEditFormShow.
    /// </summary>
    public class EventArgsEditFormShow : EventArgs
    {
        /// <summary>
        /// DMС элемент на который указывает поистема управления для отображения формы 
        /// </summary>
        private BusinessObjectDMC mBusinessObjectDMC;

        public EventArgsEditFormShow(BusinessObjectDMC aBusinessObjectDMC)
        {
            mBusinessObjectDMC = aBusinessObjectDMC;
            return;
        }

        /// <summary>
        /// Unlike most event data here, this property is settable, so a handler can swap in another
        /// DMC for the raiser to read back.
        /// </summary>
        public BusinessObjectDMC BusinessObjectDMC
        {
            get
            {
                return mBusinessObjectDMC;
            }
            set
            {
                mBusinessObjectDMC = value;
            }
        }
    }
}
