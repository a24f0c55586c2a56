/*
 * Holds application-wide constants plus values computed once at type initialization, including
 * resource-read company and group names and the user settings directories. Static field
 * initializers run in text order before the static constructor, so PRODUCT_GROUP_NAME is already
 * set when the constructor builds paths from it. The constructor fills the suppressed SQL marker
 * list, reads resource strings, and joins the roaming application data folder with shared and
 * private settings subpaths. ProductShortName maps the current module type to a short-name
 * constant and feeds both the private directory and the registry providers.
 */
using System;
using System.Web.UI;
using System.Reflection;
using System.Globalization;
using System.Collections.Generic;
using System.Drawing;

using FrameworkBase.Utils;
using FrameworkBase.AppSettings;

using FormsFramework.Utils;

using LorsaZo.Windows.Forms;
using LorsaZo.Olap.Basic;
using LorsaZo.Olap.MemberEdit;
using LorsaZo.Olap.Designer;
using LorsaZo.Olap.InitParams;

namespace LorsaZo
{
	public class LorsaZoDefs
	{
		/// <summary>
		/// Returned by ProductShortName for the matching module type, which passes them on to the
		/// private settings directory and registry key.
		/// </summary>
		public const string PRODUCT_SHORT_NAME_ADMIN = "Admin";
		public const string PRODUCT_SHORT_NAME_DESKTOP = "Desktop";
		public const string PRODUCT_SHORT_NAME_PROXY_SERVER = "Proxy Server";
		public const string PRODUCT_SHORT_NAME_REPORT = "Report";
		public const string PRODUCT_SHORT_NAME_SERVER = "Server";
		public const string PRODUCT_SHORT_NAME_VIEWER = "Viewer";
		public const string PRODUCT_SHORT_NAME_LOCAL_VIEWER = "LocalViewer";

		public const int ADMIN_MODULES_COUNT = 8;
		public const string APP_SETTINGS_DOWNLOAD_COPY_DIR = "DownloadCopyDir";
		public const string APP_SETTINGS_PATH_THROUGH = "usePassThroughWinAuthentication";
		public const string APP_SETTINGS_SCHEDULE_SERVICE_NAME = "ScheduleServiceName";
		public const string APP_SETTINGS_OLAPPROCESSPOOL_SERVICE_NAME = "OlapProcessPoolServiceName";
		public const int APPLICATION_ID = 1;
		public const int BATDESKTOP_ID = 3;

		public const int BATWSS_ID = 4;
		/// <summary>
		/// Format templates with one placeholder: string.Format with "Main" gives
		/// "BATScheduleService(Main)", and the pool template works the same way.
		/// </summary>
		public const string BATSCHEDULESERVICE_NAME_TEMPLATE = "BATScheduleService({0})";
		public const string OLAPPROCESSPOOLSERVICE_NAME_TEMPLATE = "OlapProcessPoolService({0})";
		public const int DESIGNER_PROFILE_DEFAULT = 0;
		public const int DESIGNER_PROFILE_FOR_TRANSFER_NOT_ASSIGNED = -1;
		/// <summary>
		/// Both placeholders are {0}, so a single string.Format argument fills both.
		/// </summary>
		public const string EXCEPTION_WMI_TEMPLATE = "Name of domain or workgroup of your {0} cannot be determined. \r\nPlease, ensure that Windows Management Instrumentation service is running on your {0}.";
		public const int EXECUTING_FORM_LATENCY = 2000;
		public const string FOLDER_FILE_CACHE = "FileCache";
		public const int LCID_AS_INTERFACE = -1;
		public const string LICENSE_FILE_NAME = "license.dat";
		public const string LICENSE_FILE_NAME_OLD = "license.nbat";
		public const string MAPPING_OBJECT_NAME = "BATRunAsReportUser";
		public const int MAPPING_OBJECT_SIZE = 1024;
		public const byte NRP_VERSION = 7;
		public const int ROOT_ID = -100;
		public const int ROLE_ALL_ID = 0;
		public const int USER_ALL_ID = -200;
		/// <summary>
		/// Matches a string containing two consecutive backslashes anywhere, or ending in a double
		/// quote, apostrophe or semicolon: srv\\inst and srv; match, srv\inst does not.
		/// </summary>
		public const string REGEX_NOT_DB_SERVER_NAME = @"(\\\\)|([""';])$";

		/// <summary>
		/// Read from resources in the fixed 0x0409 culture so it does not follow the user's UI
		/// culture; set before the static constructor runs.
		/// </summary>
		public static readonly string PRODUCT_GROUP_NAME = ResourceUtils.CustomStringGet("ProductGroupName", typeof(LorsaZoDefs).Assembly, new CultureInfo(0x0409));
		public static readonly TimeSpan ACTIVE_USERS_CLEANUP_TIMEOUT = TimeSpan.FromMinutes(10);
		public static readonly TimeSpan ACTIVE_USER_SERVER_PING_TIMEOUT = TimeSpan.FromMinutes(5);

		public static readonly string ERROR_SEND_MAIL_ADDRESS;
		public static readonly Pair NRP_SIGNATURE = new Pair((byte)'Y', (byte)'S');
		/// <summary>
		/// Filled by the static constructor with the two marker strings declared below.
		/// </summary>
		public static readonly List<string> SUPPRESSED_SQL_EXCEPTION_NUMBERS = new List<string>();
		/// <summary>
		/// Both directories are assigned only in the static constructor, once per application
		/// domain.
		/// </summary>
		public static readonly string UserFileSettingsPrivateDir;
		public static readonly string UserFileSettingsSharedDir;

		public const string SQL_EXCEPTION_ADMIN_USER_COUNT_OVERFLOW = "<<!ADMIN_USER_COUNT_OVERFLOW!>>";
		public const string SQL_EXCEPTION_REPORT_USER_COUNT_OVERFLOW = "<<!REPORT_USER_COUNT_OVERFLOW!>>";
		public static readonly Assembly ASSEMBLY_BATRES;
		public static readonly string ASSEMBLY_COMPANY;
		/// <summary>
		/// Type objects captured once at initialization for the Basic, Designer, MemberEdit and
		/// InitParams object classes.
		/// </summary>
		public static readonly Type TYPE_InitParamsDimensionObject = typeof(InitParamsDimensionObject);
		public static readonly Type TYPE_InitParamsHierarchyObject = typeof(InitParamsHierarchyObject);
		public static readonly Type TYPE_DesignerActionObject = typeof(DesignerActionObject);
		public static readonly Type TYPE_DesignerDimensionObject = typeof(DesignerDimensionObject);
		public static readonly Type TYPE_DesignerHierarchyObject = typeof(DesignerHierarchyObject);
		public static readonly Type TYPE_DesignerLevelObject = typeof(DesignerLevelObject);
		public static readonly Type TYPE_DesignerMeasureObject = typeof(DesignerMeasureObject);
		public static readonly Type TYPE_DesignerPropertyObject = typeof(DesignerPropertyObject);
		public static readonly Type TYPE_DesignerSetObject = typeof(DesignerSetObject);
		public static readonly Type TYPE_BasicMemberObject = typeof(BasicMemberObject);
		public static readonly Type TYPE_BasicCubeObject = typeof(BasicCubeObject);
		public static readonly Type TYPE_BasicDatabaseObject = typeof(BasicDatabaseObject);
		public static readonly Type TYPE_BasicDimensionObject = typeof(BasicDimensionObject);
		public static readonly Type TYPE_BasicHierarchyObject = typeof(BasicHierarchyObject);
		public static readonly Type TYPE_BasicLevelObject = typeof(BasicLevelObject);
		public static readonly Type TYPE_BasicPropertyObject = typeof(BasicPropertyObject);
		public static readonly Type TYPE_MemberEditDimensionObject = typeof(MemberEditDimensionObject);
		public static readonly Type TYPE_MemberEditHierarchyObject = typeof(MemberEditHierarchyObject);
		public static readonly Type TYPE_MemberEditLevelObject = typeof(MemberEditLevelObject);
		public static readonly Type TYPE_MemberEditElementObject = typeof(MemberEditElementObject);
		public static readonly Size WIZARD_SIZE = new Size(506, 270);
		public static readonly int WM_THROW_ASYNC_EXCEPTION = NativeUtils.RegisterWindowMessage("WM_THROW_ASYNC_EXCEPTION");

		/// <summary>
		/// Runs after every field initializer above; the order inside matters because
		/// ASSEMBLY_COMPANY must be read before the path arrays use it.
		/// </summary>
		static LorsaZoDefs()
		{

			SUPPRESSED_SQL_EXCEPTION_NUMBERS.Add(SQL_EXCEPTION_ADMIN_USER_COUNT_OVERFLOW);
			SUPPRESSED_SQL_EXCEPTION_NUMBERS.Add(SQL_EXCEPTION_REPORT_USER_COUNT_OVERFLOW);

			ASSEMBLY_BATRES = typeof(LorsaZo.Res.CustomStrings).Assembly;
			ASSEMBLY_COMPANY = ResourceUtils.CustomStringGet("AssemblyCompany", typeof(LorsaZoDefs).Assembly, new CultureInfo(0x0409));

			ERROR_SEND_MAIL_ADDRESS = ResourceUtils.CustomStringGet("EMailError", typeof(LorsaZoDefs).Assembly, new CultureInfo(0x0409));

			string[] LPath;

			// Shared directory: roaming application data folder plus a subpath from company, group
			// and version, joined by PathEx.Combine.
			LPath = new string[] { Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), AppSettingsUtils.DirectoryPathSharedGet(ASSEMBLY_COMPANY, PRODUCT_GROUP_NAME, ProductInfo.Version) };
			UserFileSettingsSharedDir = PathEx.Combine(LPath);

			// Private directory adds ProductShortName, so it depends on the module type when the
			// class first initializes; if no case matches, the name passed is null.
			LPath = new string[] { Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), AppSettingsUtils.DirectoryPathPrivateGet(ASSEMBLY_COMPANY, PRODUCT_GROUP_NAME, ProductInfo.Version, ProductShortName) };
			UserFileSettingsPrivateDir = PathEx.Combine(LPath); 
		}

		public static string ProductShortName
		{
			get
			{
				// Evaluated on every read, so it follows changes to the module type, unlike the
				// directory fields fixed at initialization.
				switch (MideLia.ModuleType)
				{
					case ModuleType.mtAdmin: return PRODUCT_SHORT_NAME_ADMIN;

					case ModuleType.mtDesktop: return PRODUCT_SHORT_NAME_DESKTOP;

					case ModuleType.mtReport: return PRODUCT_SHORT_NAME_REPORT;

					case ModuleType.mtViewer: return PRODUCT_SHORT_NAME_VIEWER;

					case ModuleType.mtLocalViewer: return PRODUCT_SHORT_NAME_LOCAL_VIEWER;

					case ModuleType.mtServer: return PRODUCT_SHORT_NAME_SERVER;

					case ModuleType.mtProxyServer: return PRODUCT_SHORT_NAME_PROXY_SERVER;

					default: return null;
				}
			}
		}
	}
}
