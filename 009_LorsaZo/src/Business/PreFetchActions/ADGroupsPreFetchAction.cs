/*
 * Supplies the commands that run before a fetch so that SQL can filter by a Windows user's Active
 * Directory groups. The commands create a session temp table and then add one row per group
 * through a stored procedure, and they are returned in the order they must run. ResultsProcess
 * does nothing with the results.
 */
using System;
using System.Collections.Generic;
using FrameworkBase.Business;
using FrameworkBase.Business.DataPortal;
using FrameworkBase.Utils;

namespace LorsaZo.Business.PreFetchActions
{
	[Serializable()]
	public class ADGroupsPreFetchAction : IPreExecuteAction
	{
		#region Consts 

		private const string PARAM_WINDOWS_GROUP = "@tmpWindowsGroup";
		private const string PARAM_WINDOWS_DOMAIN = "@tmpWindowsDomain";
		/// <summary>
		/// A #temp table lasts for the connection's session, so the IF guard lets the action run
		/// more than once on one connection. COLLATE DATABASE_DEFAULT gives its text columns the
		/// database's collation instead of tempdb's, so they compare with the database's own
		/// columns.
		/// </summary>
		private const string SQL_TEMP_USER_CREATE = "IF OBJECT_ID('tempdb..#tempUserWindowsGroups', 'U') IS NULL CREATE TABLE #tempUserWindowsGroups ( tmpWindowsGroup nvarchar(50) COLLATE DATABASE_DEFAULT, tmpWindowsDomain nvarchar(50) COLLATE DATABASE_DEFAULT )";
		private const string SP_TEMP_USER_UPDATE = "sprTempUserWindowsGroups_Update";

		#endregion Consts 

		#region Fields

		private string _WindowsDomain;
		private string _WindowsLogin;

		#endregion Fields

		#region .ctor

		public ADGroupsPreFetchAction(){}

		public ADGroupsPreFetchAction(string aWindowsLogin, string aWindowsDomain)
		{
			_WindowsLogin = aWindowsLogin;
			_WindowsDomain = aWindowsDomain;
		}

		#endregion .ctor

		#region Properties

		public string WindowsDomain
		{
			get { return _WindowsDomain; }
			set { _WindowsDomain = value; }
		}

		public string WindowsLogin
		{
			get { return _WindowsLogin; }
			set { _WindowsLogin = value; }
		}

		#endregion Properties

		#region IPreExecuteAction Members

		DataPortalParameter[] IPreExecuteAction.PreExecuteActionGet()
		{
			List<DataPortalParameter> result = new List<DataPortalParameter>();

			// The create command always comes first, so the update procedure has a table to write
			// to. When the domain or login is empty, or no groups are found, it is the only
			// command returned.
			result.Add(new DataPortalParameter(DataPortalCommand.ExecuteNonQuerry, SQL_TEMP_USER_CREATE, System.Data.CommandType.Text, new DBParameterCollection(), null));

			if(!string.IsNullOrEmpty(_WindowsDomain)) 
			{
				if(!string.IsNullOrEmpty(_WindowsLogin)) 
				{
					List<string> groups = ADUtils.UserGroupsGet(_WindowsLogin, _WindowsDomain);
					if(groups != null && groups.Count > 0) 
					{
						foreach(string group in groups)
						{
							// Each group gets its own parameter collection because each command
							// carries its own values.
							DBParameterCollection prm = new DBParameterCollection();
							prm.Add(PARAM_WINDOWS_GROUP, group);
							prm.Add(PARAM_WINDOWS_DOMAIN, _WindowsDomain);
							result.Add(new DataPortalParameter(DataPortalCommand.ExecuteNonQuerry, SP_TEMP_USER_UPDATE, System.Data.CommandType.StoredProcedure, prm, null));
						}
					}
				}
			}

			return result.ToArray();
		}

		void IPreExecuteAction.ResultsProcess(DataPortalResult[] aDataPortalResults)
		{
		}

		#endregion
	}
}
