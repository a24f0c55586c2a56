/*
 * File settings provider for the shared settings file: the constructor caches a path built from
 * company, product group and version, SetInterfaceLanguage can replace it, and SettingsFilePath
 * returns whichever was stored last.
 */
using FrameworkBase.AppSettings;

namespace LorsaZo.AppSettings.Providers
{
	public class BATSharedFileProvider : BATFileProvider
	{
		string FSettingsFilePath;

		public BATSharedFileProvider()
		{
			FSettingsFilePath = GetPath();
		}

		private string GetPath()
		{
			return AppSettingsUtils.FilePathSharedGet(AssemblyCompany, ProductGroupName, ProductVersion);
		}

		internal void SetInterfaceLanguage(string aInterfaceLanguage)
		{
			FSettingsFilePath = AppSettingsUtils.FilePathSharedGet(AssemblyCompany, ProductGroupName, aInterfaceLanguage);
		}

		public override string SettingsFilePath { get { return FSettingsFilePath; } }

		public override bool ShouldCopyUserDefaults { get { return true; } }
	}
}
