/*
 * Serializable result holding a Boolean Result and a String Ticket, each kept in the inherited
 * property store under its own key constant rather than in a field.
 */
using System;

namespace BATDesktopLicenser.Proxy.Results {
    [Serializable]
    public class RegistrationCheckResult : ResultBase {
        private const string PROP_RESULT = "RESULT";
        private const string PROP_TICKET = "TICKET";

        public RegistrationCheckResult() {
        }

        public Boolean Result {
            get { return this.PropertyGet<Boolean>( PROP_RESULT, false ); }
            set { this.PropertySet<Boolean>( PROP_RESULT, value ); }
        }

        public String Ticket {
            // String.Empty is passed to PropertyGet as the fallback for a ticket that was never
            // stored.
            get { return this.PropertyGet<String>( PROP_TICKET, String.Empty ); }
            set { this.PropertySet<String>( PROP_TICKET, value ); }
        }
    }
}
