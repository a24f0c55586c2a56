/*
 * Supplies the product-specific settings that LicenseCheckerBase needs: an application id, a
 * major-version byte, the RSA public key used for decrypting, the license file location and a
 * backslash-separated path built from company, product group, version and product name. One lazily
 * created instance is shared through Instance. Members that read DesktopInstaller.Instance need
 * that installer and its destination state to be set before they are used.
 */
using System.IO;
using BATDesktopLicenser.License;
using Org.BouncyCastle.Crypto.Parameters;
using BATDesktop.License;
using BATDesktopInstall.Wizard;

namespace BATDesktopInstall.License
{
    public sealed class LicenseHelper : LicenseCheckerBase
    {
        private const string LICENSE_FILE_NAME = "desktop.license";
        private static LicenseHelper _Instance;

        private static string CompanyName
        {
            get
            {
                return LorsaZo.LorsaZoDefs.ASSEMBLY_COMPANY;
            }
        }

        private static string ProductGroupName
        {
            get
            {
                return DesktopInstaller.Instance.ProductGroupNameConst;
            }
        }

        private static string ProductName
        {
            get
            {
                return DesktopInstaller.Instance.ProductShortName;
            }
        }

        private static string ProductVersion
        {
            get
            {
                // Keep this in step with the version string parsed in ApplicationVersion, so the
                // path and the version byte agree.
                return "2.26.1.0";
            }
        }

        private LicenseHelper()
        { 
        }

        protected override byte ApplicationID
        {
            get 
            {
                return 3; 
            }
        }

        protected override byte ApplicationVersion
        {
            get
            {
                return (byte) new System.Version("2.26.1.0").Major;
            }
        }

        protected override RsaKeyParameters DecryptingKey
        {
            get
            {
                return PublicKey.KeyGet();
            }
        }

        protected override string LicenseFilePath
        {
            get 
            {
                // Follows the destination directory currently held in the installer state; for
                // example, C:\App gives C:\App\desktop.license.
                return Path.Combine(DesktopInstaller.Instance.State.Destination.Directory, LICENSE_FILE_NAME);
            }
        }

        protected override string LicenseRegPath
        {
            get
            {
                return string.Format("{0}\\{1}\\{2}\\{3}", CompanyName, ProductGroupName, ProductVersion, ProductName);
            }
        }

        public static LicenseHelper Instance
        {
            get
            {
                // The instance is built on first access and then reused.
                return _Instance ?? (_Instance = new LicenseHelper());
            }
        }

        /// <summary>
        /// Set LicenseType
        /// </summary>
        public new BATDesktopLicenser.LicenseType LicenseType
        {
            // Hides the base member so callers outside the class hierarchy can read and set the
            // value; both accessors forward to the base.
            get { return base.LicenseType; }
            set { base.LicenseType = value; }
        }
    }
}
