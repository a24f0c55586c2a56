/*
 * Per-user settings for the authentication kind and the last login string, bound to
 * BATPrivateFileProvider by the SettingsProvider attribute. Instance builds one shared object on
 * first use and keeps returning it until Refresh clears it. The constructor that takes a version
 * builds a separate, unshared object whose file providers point at that version's private settings
 * path.
 */
using System.Configuration.Provider;
using LorsaZo.AppSettings.Providers;
using FrameworkBase.AppSettings;
using System.Configuration;

namespace LorsaZo.AppSettings
{
    [SettingsProvider(typeof(BATPrivateFileProvider))]
    public class BATPrivateFileSettings : AppSettingsBase
    {
        #region open code area

        #endregion
        private static BATPrivateFileSettings instance;

        private BATPrivateFileSettings() : base() { }

        /// <summary>
        /// Walks the providers attached by the base class, and each BATPrivateFileProvider among
        /// them gets its file path rebuilt from the given version instead of the current product
        /// version.
        /// </summary>
        public BATPrivateFileSettings(string aVersion)
            : this()
        {
            foreach (ProviderBase xProviderBase in this.Providers)
            {
                BATPrivateFileProvider xBATPrivateFileProvider = xProviderBase as BATPrivateFileProvider;
                if (xBATPrivateFileProvider != null)
                {
                    xBATPrivateFileProvider.SetVersion(aVersion);
                }
            }
        }

        public static void Refresh()
        {
            // The next Instance read constructs a new object instead of returning this one.
            instance = null;
        }

        public static BATPrivateFileSettings Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new BATPrivateFileSettings();
                }
                return instance;
            }
        }

        [UserScopedSetting]
        public AuthenticationKind AuthenticationKind
        {
            // akBATAuthentification is passed to EnumGet as the default value.
            get { return (AuthenticationKind)EnumGet("AuthenticationKind", typeof(AuthenticationKind), LorsaZo.AuthenticationKind.akBATAuthentification); }
            set { this["AuthenticationKind"] = value; }
        }

        [UserScopedSetting]
        public string LastLogin
        {
            get { return StringGet("LastLogin", string.Empty); }
            set { this["LastLogin"] = value; }
        }
    }
}
