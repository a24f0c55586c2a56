/*
 * Shared settings for the desktop service: the default SOAP endpoint, the query-string names used
 * in installer download links, and an application directory that must be set before the logger is
 * used.
 */
namespace BATDesktopServiceFramework
{
	public static class BATDesktopServiceFrameworkDefs
	{
		public const string URL_DESKTOP_SITE = @"http://desktop-service.example/Service/DesktopWebService.asmx";
		public const string QUERY_STRING_PARAM_SUBJECT = @"subject";
		public const string QUERY_STRING_PARAM_VERSION = @"version";
		public const string QUERY_STRING_PARAM_TYPE = @"type";

		private static string _APPLICATION_DIRECTORY;
		public static string APPLICATION_DIRECTORY
		{
			get
			{
				return _APPLICATION_DIRECTORY;
			}
			set
			{
				_APPLICATION_DIRECTORY = value;
			}
		}
	}
}
