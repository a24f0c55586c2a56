/*
 * Serializable result carrying one Url string, stored through the inherited PropertySet and read
 * back with PropertyGet under the key "URL", with String.Empty as fallback.
 */
using System;

namespace BATDesktopLicenser.Proxy.Results {
    [Serializable]
    public class ProductPaymentUrlResult : ResultBase {
        private const string PROP_URL = "URL";

        public ProductPaymentUrlResult() {
        }

        public String Url {
            get { return this.PropertyGet<String>( PROP_URL, String.Empty ); }
            set { this.PropertySet<String>( PROP_URL, value ); }
        }
    }
}
