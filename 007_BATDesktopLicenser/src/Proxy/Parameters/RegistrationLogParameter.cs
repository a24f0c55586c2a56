/*
 * Request body for RegistrationLog, holding a serial key and three long identifiers in the keyed
 * store. The proxy's helper passes its aData argument as SerialKey. Each long reads back as
 * long.MinValue when unset, which keeps a real 0 distinct from a missing value. Because each value
 * has its own key, the order of assignments in the constructor does not matter.
 */
namespace BATDesktopLicenser.Proxy.Parameters
{
    [System.Serializable]
    public class RegistrationLogParameter : ParameterBase
    {
        private const string PROP_SERIALKEY = "SERIALKEY";
        /// <summary>
        /// InstallationID is stored under this UNIQUEID key, not under a key named after the
        /// property.
        /// </summary>
        private const string PROP_UNIQUE_ID = "UNIQUEID";
        private const string PROP_USER_ID = "USERID";
        private const string PROP_WINDOWS_ID = "WINDOWSID"; 

        public RegistrationLogParameter()
            : base()
        { }

        /// <summary>
        /// The arguments come in the order serial, Windows, user, installation, the same order the
        /// proxy's RegistrationLog takes them.
        /// </summary>
        public RegistrationLogParameter(string aSerialKey, long aWindowsID, long aUserID, long aInstallationID)
            : base()
        {
            SerialKey = aSerialKey;
            InstallationID = aInstallationID;           
            UserID = aUserID;
            WindowsID = aWindowsID;
        }

        public long InstallationID
        {
            get { return PropertyGet<long>(PROP_UNIQUE_ID, long.MinValue); }
            set { PropertySet<long>(PROP_UNIQUE_ID, value); }
        }

        public string SerialKey
        {
            get { return PropertyGet<string>(PROP_SERIALKEY, string.Empty); }
            set { PropertySet<string>(PROP_SERIALKEY, value); }
        }

        public long UserID
        {
            get { return PropertyGet<long>(PROP_USER_ID, long.MinValue); }
            set { PropertySet<long>(PROP_USER_ID, value); }
        }

        public long WindowsID
        {
            get { return PropertyGet<long>(PROP_WINDOWS_ID, long.MinValue); }
            set { PropertySet<long>(PROP_WINDOWS_ID, value); }
        }
    }
}
