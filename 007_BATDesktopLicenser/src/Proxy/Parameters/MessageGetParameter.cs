/*
 * Request body for LicenseMailMessageGet, carrying only a language LCID. The proxy fills it from
 * the current thread's culture.
 */
namespace BATDesktopLicenser.Proxy.Parameters
{
    [System.Serializable]
    public class MessageGetParameter : ParameterBase
    {
        private const string PROP_LANGUAGE = "LANGUAGE";

        public MessageGetParameter()
            : base()
        { }

        public MessageGetParameter(int aLCID)
            : base()
        {
            Language = aLCID;
        }

        public int Language
        {
            // Unset reads back as 1033, unlike the other parameter classes, which default Language
            // to 0.
            get { return PropertyGet<int>(PROP_LANGUAGE, 1033); }
            set { PropertySet<int>(PROP_LANGUAGE, value); }
        }
    }
}
