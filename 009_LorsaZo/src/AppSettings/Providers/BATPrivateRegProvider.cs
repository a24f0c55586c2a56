/*
 * Registry settings provider using a private key path built from company, group, version and
 * module short name.
 */
using FrameworkBase.AppSettings;

namespace LorsaZo.AppSettings.Providers
{
	public class BATPrivateRegProvider : BATRegProvider
	{
		public BATPrivateRegProvider()
		{
		}

		public override string SettingsKeyPath
		{
			get { return AppSettingsUtils.RegKeyPrivatePathGet(AssemblyCompany, ProductGroupName, ProductVersion, ProductShortName); }
		}
	}
}
