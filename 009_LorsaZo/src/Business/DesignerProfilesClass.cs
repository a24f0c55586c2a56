/*
 * Loads designer profiles through sprDesignerProfiles_SelectAll, optionally leaving one ID out. It
 * raises one collection-level event whenever a member profile's AllowedActions changes, with the
 * changed profile as the sender.
 */
using System;
using System.Collections.Generic;
using FrameworkBase.Business;

namespace LorsaZo.Business
{
    [Serializable]
    public class DesignerProfilesClass: BATBusinessCollectionBase 
    {
        /// <summary>
        /// Marked NonSerialized so that subscribers are not serialized with the collection. After
        /// deserialization the event has no handlers.
        /// </summary>
        [NonSerialized()]
        private EventHandler EventAllowedActionsChanged_Event = null;

        public DesignerProfilesClass()
            : base(typeof(DesignerProfileClass))
        {
            SelectSP = "sprDesignerProfiles_SelectAll";
        }

        public DesignerProfilesClass(int aDontSelectID)
            : this()
        {
            // Passes the ID that the select procedure should leave out of the list.
            Params.Add("@dontSelect_dpID", aDontSelectID); 
        }

        public event EventHandler EventAllowedActionsChanged
        {
            add { EventAllowedActionsChanged_Event = (EventHandler)Delegate.Combine(EventAllowedActionsChanged_Event, value); }
            remove { EventAllowedActionsChanged_Event = (EventHandler)Delegate.Remove(EventAllowedActionsChanged_Event, value); }
        }

        internal void OnAllowedActionsChanged(object aDesignerProfile)
        {
            if (EventAllowedActionsChanged_Event != null)
            {
                EventAllowedActionsChanged_Event(aDesignerProfile, EventArgs.Empty);
            }
        }
    }
}
