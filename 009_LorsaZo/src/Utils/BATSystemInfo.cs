using System;
using System.Text;

using FrameworkBase.Utils;
using LorsaZo.Windows.Forms;
using FrameworkBase;

namespace LorsaZo.Utils
{
	/// <summary>
	/// Информация о системе + о ограничениях.
	/// </summary>
	public class BATSystemInfo : SystemInfo
	{
		/// <summary>
		/// This constructor fetches data about environment.
		/// </summary>
		public BATSystemInfo()
			: base(true)
		{
		}

		#region Ограничения
		/// <summary>
		/// Restrictions section name.
		/// </summary>
		public const string RESTRICTIONS = "ACTIVATION RESTRICTIONS";

		#region Activation restrictions
		/// <summary>
		/// Restriction of users count for admins.
		/// </summary>
		public const string R_ADMIN_USERS_LIMIT = "Admin Users Limit";
		/// <summary>
		/// Restriction of users count for report users.
		/// </summary>
		public const string R_REPORT_USERS_LIMIT = "Report Users Limit";
		/// <summary>
		/// Restriction of access to custom reports.
		/// </summary>
		public const string R_CUSTOM_ACCESS_TO_REPORTS = "Custom Access to Reports Restricted";
		/// <summary>
		/// Restriction of using MDX Statistics.
		/// </summary>
		public const string R_MDX_STATISTICS = "MDX Statistics Restricted";
		/// <summary>
		/// Is only LAN usage allowed
		/// </summary>
		public const string R_ONLY_LAN_USAGE = "Only LAN Usage";
		/// <summary>
		/// Is cube security rules restriction
		/// </summary>
		public const string R_DIMENSION_SECURITY_RESTRICTON = "Dimensions Security Restricted";
		/// <summary>
		/// Is user persinalization of report restriction
		/// </summary>
		public const string R_REPORT_USER_PROFILE = "Report Users Profile Restricted";
		/// <summary>
		/// Is it restricted to create new instance of client application
		/// </summary>
		public const string R_IS_ONLY_ONE_COPY_ALLOWED = "Is Only One Copy Allowed";
		/// <summary>
		/// Is it restricted group report context in ActiveReports
		/// </summary>
		public const string R_ROLE_RESTRICTION_RESTRICTED = "Role Restrictions Restricted";
			#endregion

		#region Private methods
		/// <summary>
		/// This method is responsible for the restrictions part of info string
		/// </summary>
		/// <returns>string</returns>
		static string CreateRestrictionsString(bool aEnterTab)
		{
			// Separator between a restriction name and its value. With aEnterTab the value goes on
			// the next line after a tab; otherwise it follows a space, e.g. "Only LAN Usage:
			// True".
			string aEnter = ":" + (aEnterTab ? "\n\t" : " ");

			StringBuilder rInfo = new StringBuilder();

			// Header line first; every following call appends exactly one name, separator and
			// value line.
			_AddString(rInfo, new string[] { RESTRICTIONS });

			// If the count is not limited, the word UNLIMITED replaces the number; a limit of 5
			// prints "Admin Users Limit: 5".
			string[] aActivationRestrictions = new string[] { R_ADMIN_USERS_LIMIT, aEnter, MideLia.Restrictions.AdminUsersCountLimited ? MideLia.Restrictions.AdminUsersCount.ToString() : "UNLIMITED" };
			_AddString(rInfo, aActivationRestrictions);

			aActivationRestrictions = new string[] { R_REPORT_USERS_LIMIT, aEnter, MideLia.Restrictions.ReportUsersCountLimited ? MideLia.Restrictions.ReportUsersCount.ToString() : "UNLIMITED" };
			_AddString(rInfo, aActivationRestrictions);

			aActivationRestrictions = new string[] { R_CUSTOM_ACCESS_TO_REPORTS, aEnter, MideLia.Restrictions.CustomAccessToReportsRestricted.ToString() };
			_AddString(rInfo, aActivationRestrictions);

			aActivationRestrictions = new string[] { R_MDX_STATISTICS, aEnter, MideLia.Restrictions.MDXStatisticsRestricted.ToString() };
			_AddString(rInfo, aActivationRestrictions);

			aActivationRestrictions = new string[] { R_ONLY_LAN_USAGE, aEnter, MideLia.Restrictions.OnlyLANUsageAllowed.ToString() };
			_AddString(rInfo, aActivationRestrictions);

			aActivationRestrictions = new string[] { R_DIMENSION_SECURITY_RESTRICTON, aEnter, MideLia.Restrictions.DimensionSecurityRestricted.ToString() };
			_AddString(rInfo, aActivationRestrictions);

			aActivationRestrictions = new string[] { R_REPORT_USER_PROFILE, aEnter, MideLia.Restrictions.ReportUserProfileRestricted.ToString() };
			_AddString(rInfo, aActivationRestrictions);

			aActivationRestrictions = new string[] { R_IS_ONLY_ONE_COPY_ALLOWED, aEnter, MideLia.Restrictions.OnlyOneCopyAllowed.ToString() };
			_AddString(rInfo, aActivationRestrictions);

			_AddString(rInfo, new string[] { R_ROLE_RESTRICTION_RESTRICTED, aEnter, MideLia.Restrictions.RoleRestrictionsRestricted.ToString() });

			return rInfo.ToString();
		}

		/// <summary>
		/// Appends the parts with nothing between them and ends the line with Environment.NewLine;
		/// an empty array adds only a line break.
		/// </summary>
		private static void _AddString(StringBuilder aStringBuilder, string[] aColumns)
		{
			foreach(string aColumn in aColumns)
			{
				aStringBuilder.Append(aColumn);
			}

			aStringBuilder.Append(Environment.NewLine);
		}
		#endregion
		#endregion

		#region Overrides
		/// <summary>
		/// Сериализует объект в string.
		/// </summary>
		/// <returns>Для Environment: name = value №13 string {name = value №13}.</returns>
		public override string ToString()
		{
			// Single-line form: the restriction lines follow the base environment info after a
			// line break, each value on the same line as its name.
			return base.ToString() + Environment.NewLine + CreateRestrictionsString(false);
		}

		/// <summary>
		/// Для многострочного вывода с табами.
		/// </summary>
		/// <returns></returns>
		public override string ToStringWithEnterTabs()
		{
			return base.ToStringWithEnterTabs();
		}
		#endregion
	}
}
