/*
 * Request body for LicenseDiscountGet. It holds the sender's name, email and message, up to three
 * name and email pairs for contacts, and a language LCID. Every value lives in the base class's
 * keyed store through PropertyGet and PropertySet under a fixed key string. When a value is unset,
 * the getter returns the default given in the call.
 */
namespace BATDesktopLicenser.Proxy.Parameters
{
    [System.Serializable]
    public class DiscountGetParameter : ParameterBase
    {
        /// <summary>
        /// These key strings name the stored values. Renaming one moves the value to a different
        /// key.
        /// </summary>
        private const string PROP_NAME = "NAME";
        private const string PROP_EMAIL = "EMAIL";
        private const string PROP_MAILMESSAGE = "MAILMESSAGE";
        private const string PROP_CONTACT1_NAME = "CONTACT1_NAME";
        private const string PROP_CONTACT1_EMAIL = "CONTACT1_EMAIL";
        private const string PROP_CONTACT2_NAME = "CONTACT2_NAME";
        private const string PROP_CONTACT2_EMAIL = "CONTACT2_EMAIL";
        private const string PROP_CONTACT3_NAME = "CONTACT3_NAME";
        private const string PROP_CONTACT3_EMAIL = "CONTACT3_EMAIL";
        private const string PROP_LANGUAGE = "LANGUAGE";

        public DiscountGetParameter()
            : base()
        { }

        /// <summary>
        /// Filled from the proxy's aFromName and read back as an empty string when unset.
        /// </summary>
        public string Name
        {
            get { return PropertyGet<string>(PROP_NAME, string.Empty); }
            set { PropertySet<string>(PROP_NAME, value); }
        }

        /// <summary>
        /// Filled from the proxy's aFrom.
        /// </summary>
        public string Email
        {
            get { return PropertyGet<string>(PROP_EMAIL, string.Empty); }
            set { PropertySet<string>(PROP_EMAIL, value); }
        }

        public string MailMessage
        {
            // MailMessage is the only field here that defaults to null rather than an empty
            // string.
            get { return PropertyGet<string>(PROP_MAILMESSAGE, null); }
            set { PropertySet<string>(PROP_MAILMESSAGE, value); }
        }

        /// <summary>
        /// The three contacts are independent pairs. Any pair left unset reads back as empty
        /// strings.
        /// </summary>
        public string Contact1Name
        {
            get { return PropertyGet<string>(PROP_CONTACT1_NAME, string.Empty); }
            set { PropertySet<string>(PROP_CONTACT1_NAME, value); }
        }

        public string Contact1Email
        {
            get { return PropertyGet<string>(PROP_CONTACT1_EMAIL, string.Empty); }
            set { PropertySet<string>(PROP_CONTACT1_EMAIL, value); }
        }

        public string Contact2Name
        {
            get { return PropertyGet<string>(PROP_CONTACT2_NAME, string.Empty); }
            set { PropertySet<string>(PROP_CONTACT2_NAME, value); }
        }

        public string Contact2Email
        {
            get { return PropertyGet<string>(PROP_CONTACT2_EMAIL, string.Empty); }
            set { PropertySet<string>(PROP_CONTACT2_EMAIL, value); }
        }

        public string Contact3Name
        {
            get { return PropertyGet<string>(PROP_CONTACT3_NAME, string.Empty); }
            set { PropertySet<string>(PROP_CONTACT3_NAME, value); }
        }

        public string Contact3Email 
        {
            get { return PropertyGet<string>(PROP_CONTACT3_EMAIL, string.Empty); }
            set { PropertySet<string>(PROP_CONTACT3_EMAIL, value); }
        }
        
        /// <summary>
        /// Holds the LCID passed to LicenseDiscountGet, and reads back as 0 when unset.
        /// </summary>
        public int Language 
        {
            get { return PropertyGet<int>(PROP_LANGUAGE, 0); }
            set { PropertySet<int>(PROP_LANGUAGE, value); }
        }
    }
}
