/*
 * Abstract registry settings provider that supplies company, product group and short name from
 * LorsaZoDefs and the version from ProductInfo, leaving the key path to subclasses.
 */
using System;

using FrameworkBase;
using FrameworkBase.AppSettings.Providers;

namespace LorsaZo.AppSettings.Providers
{
	public abstract class BATRegProvider : AppSettingsRegistryProvider
	{
		protected BATRegProvider()
		{
		}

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
			get { return ProductInfo.Version; }
		}
	}
}
