/*
 * File provider whose settings path is computed once, in the constructor, from the product strings
 * of BATFileProvider. SetVersion can later recompute it for another version.
 */
using FrameworkBase.AppSettings;

namespace LorsaZo.AppSettings.Providers
{
    public class BATPrivateFileProvider : BATFileProvider
    {
        private string fSettingsFilePath;

        public BATPrivateFileProvider()
            : base()
        {
            // The path is cached here, so SettingsFilePath only returns the stored value.
            fSettingsFilePath = GetFilePath();
        }

        private string GetFilePath()
        {
            return AppSettingsUtils.FilePathPrivateGet(this.AssemblyCompany, this.ProductGroupName, this.ProductVersion, this.ProductShortName);
        }

        /// <summary>
        /// Only the version argument differs from GetFilePath. BATPrivateFileSettings calls this
        /// from its version constructor after the providers exist.
        /// </summary>
        internal void SetVersion(string aVersion)
        {
            this.fSettingsFilePath = AppSettingsUtils.FilePathPrivateGet(this.AssemblyCompany, this.ProductGroupName, aVersion, this.ProductShortName); 
        }

        #region open code area
        #endregion

        public override string SettingsFilePath
        {
            get { return fSettingsFilePath; }
        }

        public override bool ShouldCopyUserDefaults
        {
            get
            {
                return true;
            }
        }
    }
}
