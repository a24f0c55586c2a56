namespace BATDesktopLicenser.Proxy.Parameters
{
    [System.Serializable]
    public class RegistrationCheckParameter : ParameterBase
    {
        private const string PROP_KEYNUMBER = "KEYNUMBER";
        private const string PROP_TICKET = "TICKET";

        public RegistrationCheckParameter()
            : base()
        { }
        
        public RegistrationCheckParameter(int aKeyNumber, string aTicket)
            : base()
        {
            KeyNumber = aKeyNumber;
            Ticket = aTicket;
        }

        public int KeyNumber
        {
            // Reads back as -1 when unset, so a key number of 0 stays distinguishable from none.
            get { return PropertyGet<int>(PROP_KEYNUMBER, -1); }
            set { PropertySet<int>(PROP_KEYNUMBER, value); }
        }

        /// <summary>
        /// The proxy's cached ticket goes here, and the reply's Ticket must match it exactly.
        /// </summary>
        public string Ticket
        {
            get { return PropertyGet<string>(PROP_TICKET, string.Empty); }
            set { PropertySet<string>(PROP_TICKET, value); }
        }
    }
}
