/*
 * Reply to LicenseDiscountGet, adding a Guid and a boolean Result to ResultBase's status and error
 * text. The proxy returns only the Guid, which reads as Guid.Empty when unset.
 */
namespace BATDesktopLicenser.Proxy.Results
{
    [System.Serializable]
    public class DiscountGetResult : ResultBase
    {
        private const string PROP_GUID = "GUID";
        private const string PROP_RESULT = "RESULT";

        public DiscountGetResult()
            : base()
        { }

        public System.Guid Guid
        {
            get { return PropertyGet<System.Guid>(PROP_GUID, System.Guid.Empty); }
            set { PropertySet<System.Guid>(PROP_GUID, value); }
        }

        /// <summary>
        /// Reads back as false when unset, and the shown proxy never reads it.
        /// </summary>
        public bool Result
        {
            get { return PropertyGet<bool>(PROP_RESULT, false); }
            set { PropertySet<bool>(PROP_RESULT, value); }
        }
    }
}
