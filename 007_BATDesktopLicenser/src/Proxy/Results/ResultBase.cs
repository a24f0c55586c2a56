/*
 * Serializable base for the proxy results; it derives from WebMethodResult and adds nothing.
 */
using System;
using FrameworkBase.Utils.Security;

namespace BATDesktopLicenser.Proxy.Results {
    [Serializable]
    public class ResultBase : WebMethodResult {
        public ResultBase() {
        }
    }
}
