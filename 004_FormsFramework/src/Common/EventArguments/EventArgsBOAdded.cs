/*
 * Event data with only the business object from EventArgsBOBase. The class adds no members, so
 * handlers tell it apart by its type.
 */
using FrameworkBase.Business;

namespace FormsFramework.Common.EventArguments
{
    /// <summary>
    /// Summary description for EventArgsBOAdded.
    /// </summary>
    public class EventArgsBOAdded : EventArgsBOBase
    {
        public EventArgsBOAdded(IBusinessObject aBusinessObject)
        : base(aBusinessObject)
        {
            return;
        }
    }
}
