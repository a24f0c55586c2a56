/*
 * Abstract base for the file providers in this namespace, supplying the company, product group,
 * short name and a fixed version string that AppSettingsFileProvider is given.
 */
using System.Configuration.Provider;
using FrameworkBase.AppSettings.Providers;
using FrameworkBase.Utils.Attributes;


namespace LorsaZo.AppSettings.Providers
{
    public abstract class BATFileProvider : AppSettingsFileProvider
    {
        protected BATFileProvider() : base() { }

        public override string AssemblyCompany
        {
            get { return LorsaZoDefs.ASSEMBLY_COMPANY; }
        }
        public override string ProductGroupName
        {
            get { return LorsaZoDefs.PRODUCT_GROUP_NAME; }
        }
        public override string ProductShortName
        {
            get { return LorsaZoDefs.ProductShortName; }
        }
        public override string ProductVersion
        {
            // BATPrivateFileProvider builds its default path from this literal; its SetVersion
            // substitutes another value.
            get { return "2.26.1.0"; }
        }
    }
}
