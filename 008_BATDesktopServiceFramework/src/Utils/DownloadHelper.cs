using System;
using FrameworkBase.Business;

namespace BATDesktopServiceFramework.Utils
{
	public static class DownloadHelper
	{
		public static Uri InstallerDownloadUriBuild(Version aVersion, InstallationType aType)
		{
			// Enums are sent as their numeric values and the version in dotted form, e.g.
			// version=2.1.0.5.
			return new Uri(@"{0}?{1}={2}&{3}={4}&{5}={6}".Fmt(System.Configuration.ConfigurationManager.AppSettings[@"DesktopDownloadUrl"] ?? @"http://desktop-service.example/Service/Download.aspx",
															 BATDesktopServiceFrameworkDefs.QUERY_STRING_PARAM_SUBJECT, (int)ServiceSubject.Bat,
															 BATDesktopServiceFrameworkDefs.QUERY_STRING_PARAM_VERSION, aVersion,
															 BATDesktopServiceFrameworkDefs.QUERY_STRING_PARAM_TYPE, (int)aType));
		}
	}
}
