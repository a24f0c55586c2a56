/*
 * Exposes proxy and web credential objects, both user-scoped and serialized in binary form through
 * BATSharedRegProvider, behind one eagerly created Instance. Every Proxy read also writes an info
 * trace with the value and the current call stack.
 */
using System.Configuration;
using System.Diagnostics;
using FrameworkBase.AppSettings;
using FrameworkBase.Log;
using LorsaZo.AppSettings.Providers;
using LorsaZo.Business;

namespace LorsaZo.AppSettings
{
    [SettingsProvider(typeof(BATSharedRegProvider))]
    public class BATSharedRegSettings : AppSettingsBase
    {
        #region open code area

        #endregion
        private BATSharedRegSettings()
            : base()
        { }
        private static BATSharedRegSettings instance = new BATSharedRegSettings();

        public static BATSharedRegSettings Instance
        {
            get { return instance; }
        }

        [SettingsSerializeAs(SettingsSerializeAs.Binary)]
        [UserScopedSetting]
        public ProxyClass Proxy
        {
            get
            {
                ProxyClass xProxy = (ProxyClass)this["Proxy"];
                // A stack walk runs on every read, so each trace entry shows which call path asked
                // for the proxy.
                string xStackTrace = new StackTrace().ToString();
                Tracer.Write(TraceLevel.Info, "BATSharedRegSettings.Proxy.getter: this[\"Proxy\"] is read from registry and = " + (xProxy != null ? xProxy.ToString() : "null"), "Stack Trace:\n" + xStackTrace);
                return xProxy;
            }
            set { this["Proxy"] = value; }
        }

        [UserScopedSetting]
        [SettingsSerializeAs(SettingsSerializeAs.Binary)]
        public WebCredentialsClass WebCredentials
        {
            // Binary serialization as for Proxy, but reads are not traced.
            get { return (WebCredentialsClass)this["WebCredentials"]; }
            set { this["WebCredentials"] = value; }
        }
    }
}
