/*
 * Event data with only the business object from EventArgsBOBase. The class adds no members, so
 * handlers tell it apart by its type.
 */
using FrameworkBase.Business;

namespace FormsFramework.Common.EventArguments
{
    /// <summary>
    /// Summary description for EventArgsBOAfter.
    /// </summary>
    public class EventArgsBOAfter : EventArgsBOBase
    {
        public EventArgsBOAfter(IBusinessObject aBusinessObject)
        : base(aBusinessObject)
        {
            return;
        }
    }
}
