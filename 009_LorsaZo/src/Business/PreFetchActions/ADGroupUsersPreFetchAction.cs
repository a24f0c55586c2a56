/*
 * Builds the commands that fill a session temp table with the Windows accounts of one group before
 * a fetch runs. PreExecuteActionGet first queues a text command that creates
 * #tempGroupWindowsUsers if it is not already there. When both domain and group are set, it then
 * queues one stored-procedure call for each account returned by ADUtils.GroupUsersGet. The group
 * and domain come from the two-argument constructor or the properties, and must be set before
 * PreExecuteActionGet is called. ResultsProcess ignores the results.
 */
using System;
using System.Collections.Generic;
using FrameworkBase.Business;
using FrameworkBase.Business.DataPortal;
using FrameworkBase.Utils;

namespace LorsaZo.Business.PreFetchActions
{
	[Serializable]
	public class ADGroupUsersPreFetchAction : IPreExecuteAction
	{
		#region Const
		private const string PARAM_WINDOWS_GROUP		= "@tmpWindowsGroup";
		private const string PARAM_WINDOWS_DOMAIN		= "@tmpWindowsDomain";
		private const string PARAM_WINDOWS_LOGIN		= "@tmpWindowsLogin";
		/// <summary>
		/// The existence check lets the create run again on the same connection without failing.
		/// Every column uses the database default collation, so comparing them with columns in the
		/// current database raises no collation conflict.
		/// </summary>
		private const string SQL_TEMP_USER_CREATE		= "IF OBJECT_ID('tempdb..#tempGroupWindowsUsers', 'U') IS NULL CREATE TABLE #tempGroupWindowsUsers ( tmpWindowsGroup nvarchar(50) COLLATE DATABASE_DEFAULT, tmpWindowsDomain nvarchar(50) COLLATE DATABASE_DEFAULT, tmpWindowsLogin nvarchar(50) COLLATE DATABASE_DEFAULT )";
		private const string SP_TEMP_GROUP_UPDATE		= "sprTempGroupWindowsUsers_Update";
	    #endregion

		#region Fields
		private string _WindowsDomain;
		private string _WindowsGroup;
		#endregion

		#region Ctor
		public ADGroupUsersPreFetchAction()
		{
		}
		
		public ADGroupUsersPreFetchAction(string aWindowsGroup, string aWindowsDomain)
		{
			this._WindowsGroup		= aWindowsGroup;
			this._WindowsDomain		= aWindowsDomain;
		}
	    #endregion

		#region Interface Implementation

		#region	IPreExecuteAction Members

		DataPortalParameter[] IPreExecuteAction.PreExecuteActionGet()
		{
			List<DataPortalParameter>		lDataPortalParameterCollection;

			lDataPortalParameterCollection = new List<DataPortalParameter>();

			// Queued ahead of the per-user calls that write into the table.
			lDataPortalParameterCollection.Add(
			new DataPortalParameter(
						DataPortalCommand.ExecuteSQL, ADGroupUsersPreFetchAction.SQL_TEMP_USER_CREATE,
						System.Data.CommandType.Text, new DBParameterCollection(),
						null));
			// If the domain or the group is empty, only the create command is returned and the
			// temp table stays empty; a null or empty member list gives the same result.
			if (!string.IsNullOrEmpty(this._WindowsDomain))
				if (!string.IsNullOrEmpty(this._WindowsGroup))
				{
					List<string>					lWindowsUserCollection;

					lWindowsUserCollection = ADUtils.GroupUsersGet(this._WindowsGroup, this._WindowsDomain);
					if (lWindowsUserCollection != null && lWindowsUserCollection.Count > 0)
						foreach (string lWindowsUser in lWindowsUserCollection)
						{
							// Each member gets a new collection, so the queued calls keep separate
							// values. For a group of three members the returned array holds four
							// commands: the create plus three updates.
							DBParameterCollection		lDBParameterCollection;

							lDBParameterCollection = new DBParameterCollection();
							lDBParameterCollection.Add(ADGroupUsersPreFetchAction.PARAM_WINDOWS_LOGIN, lWindowsUser);
							lDBParameterCollection.Add(ADGroupUsersPreFetchAction.PARAM_WINDOWS_DOMAIN, this._WindowsDomain);
							lDBParameterCollection.Add(ADGroupUsersPreFetchAction.PARAM_WINDOWS_GROUP, this._WindowsGroup);
							lDataPortalParameterCollection.Add(
							new DataPortalParameter(
										DataPortalCommand.ExecuteSQL, ADGroupUsersPreFetchAction.SP_TEMP_GROUP_UPDATE,
										System.Data.CommandType.StoredProcedure, lDBParameterCollection,
										null));
						}
				}

			return lDataPortalParameterCollection.ToArray();
		}

		void IPreExecuteAction.ResultsProcess(DataPortalResult[] aResultCollection)
		{
			
		}

		#endregion

		#endregion

		public string WindowsDomain { get { return this._WindowsDomain; } set { this._WindowsDomain = value; } }
		public string WindowsGroup { get { return this._WindowsGroup; } set { this._WindowsGroup = value; } }
	}
}
