/*
 * Registry provider using the shared key path from company, product group and version, with no
 * module name.
 */
using System;

using FrameworkBase.AppSettings;

namespace LorsaZo.AppSettings.Providers
{
	public class BATSharedRegProvider : BATRegProvider
	{
		public BATSharedRegProvider()
		{
		}

		public override string SettingsKeyPath
		{
			get { return AppSettingsUtils.RegKeySharedPathGet(AssemblyCompany, ProductGroupName, ProductInfo.Version); }
		}
	}
}
