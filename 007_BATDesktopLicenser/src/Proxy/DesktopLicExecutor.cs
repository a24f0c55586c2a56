/*
 * Gives callers one shared executor through the static Instance property and forwards each
 * licensing call to a single DesktopLicWebProxy, which is created lazily and then reused. The
 * proxy is built on first use and never rebuilt, so its URL and timeout are fixed for the life of
 * the executor. ProxyLoginErrorHandler reads and writes that proxy's retry callback through
 * Instance, so touching it also creates the instance and the proxy.
 */
namespace BATDesktopLicenser.Proxy
{
    public class DesktopLicExecutor
    {
        private DesktopLicWebProxy proxy = null;
        private static DesktopLicExecutor instance = null;

        public DesktopLicExecutor()
        { }

        private DesktopLicWebProxy getWebProxy()
        {
            // The URL comes from the DesktopLicWebServiceUrl app setting, or the fallback address
            // when that setting is missing. Timeout is in milliseconds, so 60000 is 60 seconds per
            // call.
            if (proxy == null) { proxy = new DesktopLicWebProxy(); proxy.Url = System.Configuration.ConfigurationManager.AppSettings["DesktopLicWebServiceUrl"] ?? "http://service.vendor.example/Service/DesktopLicWebService.asmx"; proxy.Timeout = 60000; }
            return proxy;
        }

        public System.Guid LicenseDiscountGet(string aFrom, string aFromName, string aMailMessage, string aContactEmail1, string aContactName1, string aContactEmail2, string aContactName2, string aContactEmail3, string aContactName3, int aLCID)
        {
            return getWebProxy().LicenseDiscountGet(aFrom, aFromName, aMailMessage, aContactEmail1, aContactName1, aContactEmail2, aContactName2, aContactEmail3, aContactName3, aLCID);
        }

        public string LicenseMailMessageGet()
        {
            return getWebProxy().LicenseMailMessageGet();
        }

        public bool RegistrationCheck(int aKeyNumber)
        {
            return getWebProxy().RegistrationCheck(aKeyNumber);
        }

        public void RegistrationLog(string aData, long aWindowsID, long aUserID, long aInstallationID)
        {
            getWebProxy().RegistrationLog(aData, aWindowsID, aUserID, aInstallationID);
        }

        /// <summary>
        /// Requests the plain, undiscounted URL by sending false and Guid.Empty. These match the
        /// defaults a ProductPaymentUrlParameter reads back when unset.
        /// </summary>
        public string ProductPaymentUrlGet(int aLCID)
        {
            return getWebProxy().ProductPaymentUrlGet(aLCID, false, System.Guid.Empty);
        }

        public string ProductPaymentUrlGet(int aLCID, bool aIsDiscount, System.Guid aDiscountGuid)
        {
            return getWebProxy().ProductPaymentUrlGet(aLCID, aIsDiscount, aDiscountGuid);
        }

        public static DesktopLicExecutor Instance 
        {
            get 
            {
                if (instance == null) { instance = new DesktopLicExecutor(); }
                return instance;
            }
        }

        /// <summary>
        /// Reaches only the proxy owned by Instance. An executor made with the public constructor
        /// has its own proxy, which never sees this handler.
        /// </summary>
        public static ProxyLoginErrorDelegate ProxyLoginErrorHandler
        {
            get { return Instance.getWebProxy().ProxySettingsEnsure; }
            set { Instance.getWebProxy().ProxySettingsEnsure = value; }
        }
    }
}
