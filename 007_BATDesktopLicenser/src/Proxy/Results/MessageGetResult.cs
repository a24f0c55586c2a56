/*
 * Reply to LicenseMailMessageGet holding the message text, read back as an empty string when
 * unset.
 */
namespace BATDesktopLicenser.Proxy.Results
{
    [System.Serializable]
    public class MessageGetResult: ResultBase
    {
        private const string PROP_MESSAGE = "MESSAGE";

        public MessageGetResult()
            : base()
        { }

        public string Message
        {
            get { return PropertyGet<string>(PROP_MESSAGE, string.Empty); }
            set { PropertySet<string>(PROP_MESSAGE, value); }
        }
    }
}
