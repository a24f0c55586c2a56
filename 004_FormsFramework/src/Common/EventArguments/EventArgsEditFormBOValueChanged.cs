using FrameworkBase.Business;
using FormsFramework.Windows.Forms.DMC;
using FrameworkBase.Collections;

namespace FormsFramework.Common.EventArguments
{
    /// <summary>
    /// Summary description for EventArgsEditFormBOValueChanged.
    /// </summary>
    public class EventArgsEditFormBOValueChanged : EventArgsBOValueChanged
    {
        private readonly BusinessObjectDMC mDMC;
        /// <summary>
        /// Adds the DMC to the value-change data. The DMC comes second, and the other arguments
        /// follow the base order, with editors-enabled before display data.
        /// </summary>
        public EventArgsEditFormBOValueChanged(IBusinessObject aBusinessObject, BusinessObjectDMC aDMC, string aColumn, object aValue, NameValueCollectionEx aEditorsEnabled, NameValueCollectionEx aDisplayData)
        : base(aBusinessObject, aColumn, aValue, aEditorsEnabled, aDisplayData)
        {
            mDMC = aDMC;
        }

        /// <summary>
        /// DMС элемент на который указывает поистема управления для отображения формы 
        /// </summary>
        public BusinessObjectDMC DMC
        {
            get
            {
                return mDMC;
            }
        }
    }
}
