/*
 * Loads a user's identity and feature permissions through the "Logon" data portal, and manages
 * stored user parameters whose SQL text yields id/caption lookup pairs. UserInfoClass's static
 * methods each build a parameter set and pass either a stored procedure name or a
 * LogonPortalAction to DataPortableBusinessObject. UserInfoGet copies the single returned row into
 * a new UserInfoClass, whose properties are plain field accessors. UserParameterClass is a record
 * mapped to tblParams through DBTable/DBField attributes; its constructor supplies the delete,
 * select and update procedures, and its methods run its SQL or read and refresh its lookups.
 * UserParametersClass is the matching collection, loaded by one select-all procedure.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Runtime.CompilerServices;

using LorsaZo.Utils;
using LorsaZo.Business.PreFetchActions;
using LorsaZo.Windows.Forms;

using FrameworkBase.Business;
using FrameworkBase.Business.Attributes;
using FrameworkBase.Utils;
using FrameworkBase.Collections;

using OlapFramework.Common;

namespace LorsaZo.Business
{
	#region UserInfoClass

	/// <summary>
	/// Read-only business object describing one user's identity and permission flags; in the code
	/// shown, instances are created only by UserInfoGet, with ID -1.
	/// </summary>
	[Serializable()]
	[DataPortal("Logon")]
	[DBTable("", "")]
	public class UserInfoClass : BATNonEditableBOBase
	{
		#region SP Constants

		/// <summary>
		/// Procedure run by RoleExists to decide group membership.
		/// </summary>
		private const string SPR_ROLE_GROUP_EXISTS = "sprRoles_GroupExists";

		#endregion

		#region Fields

		/// <summary>
		/// Each field backs the property of the same name below; UserInfoGet fills them from result
		/// columns whose names sometimes differ, such as loginID for LoggedUserID and
		/// urlReportActionsAllowed for OlapActionsAllowed.
		/// </summary>
		private DesignerAction _AllowedActions;
		private bool _CalculationsAllowed;
		private bool _ChartsAllowed;
		private string _DBVersion;
		private DefaultSetting _DefaultSettings;
		private bool _DrillthroughAllowed;
		private int _DrillthroughMaxRows;
		private string _Login;
		private int _LoggedUserID;
		private bool _OlapActionsAllowed;
		private bool _PagesAllowed;
		private bool _PrintAllowed;
		private bool _ReplaceSpaceWithNBSP;
		private string _Role;
		private bool _SchedulesAllowed;
		private string _ServerInstance;
		private int _UserID;
		private string _UserNameFirst;
		private string _UserNameLast;
		private UserStatus _UserStatus;


		private bool _CubAllowed;

		/// <summary>
		/// Holds the six export flags that UserInfoGet reads from separate columns.
		/// </summary>
		private ExportsAllowed _ExportsAllowed;

		private bool _HideDesigners;

		private bool _NRPAllowed;

		private bool _WriteBackAllowed;

		#endregion

		#region Constructor

		/// <summary>
		/// Unlike UserParameterClass, no select, update or delete procedures are assigned here, so
		/// values come only from UserInfoGet's object initializer.
		/// </summary>
		public UserInfoClass(int aID) : base(aID)
		{
		}

		#endregion

		#region SP Methods

		/// <summary>
		/// Determines whether the specified user is the user of the AD group.
		/// </summary>
		/// <param name="aWindowsLogin">Name of the windows login.</param>
		/// <param name="aWindowsDomain">Name of the windows domain.</param>
		/// <returns>
		///   <c>true</c> if the specified user is member of AD group, or any other mechanism is implemented; otherwise, <c>false</c>.
		/// </returns>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public static bool RoleExists(string aWindowsLogin, string aWindowsDomain)
		{
			string lSPName = SPR_ROLE_GROUP_EXISTS;
			CommandType lSPCommandType = CommandType.StoredProcedure;
			DBParameterCollection lParameters = new DBParameterCollection();
			IFilter[] lFilters = null;

			// The one pre-execute action carries the login and domain into ScalarExecute; no SQL
			// parameters are added and the filters stay null.
			IPreExecuteAction[] lPreexecuteActions = new IPreExecuteAction[1];
			lPreexecuteActions[0] = new ADGroupsPreFetchAction(
				aWindowsLogin,
				aWindowsDomain
			);
			// The cast unboxes the scalar, so it must be a boxed int; only the value 1 gives true,
			// and 0 or 2 give false.
			return (int)DataPortableBusinessObject.ScalarExecute(lSPName, lSPCommandType, lParameters, lFilters, lPreexecuteActions) == 1;
		}

		public static int RunAsUserRegister(int aID)
		{
			DBParameterCollection lParameters = new DBParameterCollection(1);

			lParameters.Add("@rausr_usrID", aID);
			return (int)DataPortableBusinessObject.ScalarExecute("sprRunAsUser_Update", CommandType.StoredProcedure, lParameters);
		}

		public static DataTable RunAsUserUnRegister(int aID)
		{
			DBParameterCollection lParameters = new DBParameterCollection(1);

			lParameters.Add("@rausrID", aID);
			return (DataTable)DataPortableBusinessObject.DataSetGet("sprRunAsUser_SelectDelete", CommandType.StoredProcedure, lParameters).Tables[0];
		}

		/// <summary>
		/// Gets the user groups.
		/// </summary>
		/// <param name="aWindowsLogin">Name of the windows login.</param>
		/// <param name="aWindowsDomain">Name of the windows domain.</param>
		/// <returns>
		///   <c>List&lt; string &gt;</c> of AD groups if the AD group membership is supported; otherwise <c>null</c>.
		/// </returns>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public static List<string> UserGroupsGet(string aWindowsLogin, string aWindowsDomain)
		{
			// A non-database query: the portal action plus a two-element array, login first and
			// domain second.
			Object lAction = LogonPortalAction.lpaDomainUserGroupsGet;
			String[] lParameters = new String[2];

			lParameters[0] = aWindowsLogin;
			lParameters[1] = aWindowsDomain;

			// Because of the "as" cast, any result that is not a List<string> comes back as null
			// rather than throwing.
			return DataPortableBusinessObject.NonDbQueryExecute(lAction, lParameters) as List<string>;
		}

		/// <summary>
		/// Users the info get.
		/// </summary>
		/// <param name="aUseWindowsAuthentication">if set to <c>true</c> [a use windows authentication].</param>
		/// <param name="aLogin">a login.</param>
		/// <param name="aPassword">a password.</param>
		/// <param name="aCheckSP">a check sp.</param>
		/// <returns></returns>
		public static UserInfoClass UserInfoGet(bool aUseWindowsAuthentication, string aLogin, string aPassword, string aCheckSP)
		{
			// Convenience overload that discards the license restrictions produced by the full
			// overload.
			return UserInfoGet(aUseWindowsAuthentication, aLogin, aPassword, aCheckSP, out LicenseRestrictionsClass lRestrictions);
		}

		/// <summary>
		/// Users the info get.
		/// </summary>
		/// <param name="aUseWindowsAuthentication">if set to <c>true</c> [a use windows authentication].</param>
		/// <param name="aLogin">a login.</param>
		/// <param name="aPassword">a password.</param>
		/// <param name="aCheckSP">a check sp.</param>
		/// <param name="aRestrictions">a restrictions.</param>
		/// <returns></returns>
		public static UserInfoClass UserInfoGet(bool aUseWindowsAuthentication, string aLogin, string aPassword, string aCheckSP, out LicenseRestrictionsClass aRestrictions)
		{
			DBParameterCollection lParameters = new DBParameterCollection(2);

			if (aUseWindowsAuthentication)
			{
				// The identity name is lowercased and split on the backslash, index 0 being the
				// domain and index 1 the login; "Corp\JSmith" gives domain "corp" and login
				// "jsmith". In this branch aLogin and aPassword are ignored, and a name without a
				// backslash yields one element, so index 1 throws IndexOutOfRangeException.
				string[] lwindowsLogin = MideLia.UserIdentity.Name.ToLower().Split(new char[1] { '\\' });

				lParameters.Add("@WindowsLogin", lwindowsLogin[1]);
				lParameters.Add("@WindowsDomain", lwindowsLogin[0]);
				lParameters.Add("@UseWindowsAuthentication", true);
			}
			else
			{
				lParameters.Add("@Login", aLogin);
				// Only the output of PasswordUtils.Encode is sent, never the plain password.
				lParameters.Add("@Password", PasswordUtils.Encode(aPassword));
			}
			// Added in both branches: a binary input parameter with a null value.
			lParameters.Add(new DBParameter("@Reserved", ParameterDirection.Input, DbType.Binary, null));

			// This call also returns an object through its out parameter; the "as" cast leaves
			// aRestrictions null when that object is not a LicenseRestrictionsClass.
			DataSet lDS = DataPortableBusinessObject.DataSetGet(aCheckSP, CommandType.StoredProcedure, lParameters, out object lUserRestrictions);
			aRestrictions = lUserRestrictions as LicenseRestrictionsClass;

			if (lDS.Tables.Count > 0)
			{
				// Runs aCheckSP a second time with the same parameter collection and reads table 0
				// of that result; lDS is used only for its table count.
				DataTable lDT = DataPortableBusinessObject.DataSetGet(aCheckSP, CommandType.StoredProcedure, lParameters).Tables[0];

				// A user is built only when exactly one row comes back; zero rows or several rows
				// fall through to return null.
				if (lDT.Rows.Count == 1)
				{
					DataRow lDR = lDT.Rows[0];
					// Direct casts require each column to be non-null and of exactly that type, or
					// they throw. String columns use "as", so DBNull becomes null.
					// replaceSpaceWithNBSP is the only flag checked for DBNull, and it defaults to
					// false.
					UserInfoClass lUser = new UserInfoClass(-1)
					{
						UserID = (int)lDR["usrID"],
						Login = lDR["login"] as string,
						UserNameFirst = lDR["nameFirst"] as string,
						UserNameLast = lDR["nameLast"] as string,
						Role = lDR["role"] as string,
						ServerInstance = lDR["instance"] as string,
						LoggedUserID = (int)lDR["loginID"],
						AllowedActions = (DesignerAction)lDR["allowedActions"],
						CalculationsAllowed = (bool)lDR["calculationsAllowed"],
						DefaultSettings = (DefaultSetting)lDR["defaultSettings"],
						DrillthroughAllowed = (bool)lDR["drillthroughAllowed"],
						DrillthroughMaxRows = (int)lDR["drillthroughMaxRows"],
						OlapActionsAllowed = (bool)lDR["urlReportActionsAllowed"],
						ExportsAllowed = new ExportsAllowed((bool)lDR["exportWordAllowed"],
							(bool)lDR["exportExcel2000Allowed"],
							(bool)lDR["exportExcel2007Allowed"],
							(bool)lDR["exportOpenOfficeAllowed"],
							(bool)lDR["exportPDFAllowed"],
							(bool)lDR["exportImagesAllowed"]),
						NRPAllowed = (bool)lDR["nrpAllowed"],
						PrintAllowed = (bool)lDR["printAllowed"],
						ChartsAllowed = (bool)lDR["chartsAllowed"],
						PagesAllowed = (bool)lDR["pagesAllowed"],
						SchedulesAllowed = (bool)lDR["schedulesAllowed"],
						CubAllowed = (bool)lDR["cubAllowed"],
						WriteBackAllowed = (bool)lDR["writeBackAllowed"],
						HideDesigners = (bool)lDR["hideDesigners"],
						DBVersion = lDR["dbVersion"] as string,
						ReplaceSpaceWithNBSP = lDR["replaceSpaceWithNBSP"] != DBNull.Value ? (bool)lDR["replaceSpaceWithNBSP"] : false,
						UserStatus = (UserStatus)lDR["status"],
					};
					return lUser;
				}
			}
			// Also reached when the first call returned no tables at all.
			return null;
		}

		/// <summary>
		/// Users the info get.
		/// </summary>
		/// <param name="aWindowsLogin">Name of the windows login.</param>
		/// <param name="aWindowsDomain">Name of the windows domain.</param>
		/// <returns></returns>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public static ADUserInfo WindowsUserInfoGet(string aWindowsLogin, string aWindowsDomain)
		{
			// Same login/domain array as UserGroupsGet, but the result is cast directly, so a
			// result of another type throws InvalidCastException instead of becoming null.
			Object lAction = LogonPortalAction.lpaDomainUserInfoGet;
			String[] lParameters = new String[2];

			lParameters[0] = aWindowsLogin;
			lParameters[1] = aWindowsDomain;

			return (ADUserInfo)DataPortableBusinessObject.NonDbQueryExecute(lAction, lParameters);
		}

		#endregion

		#region Properties

		public DesignerAction AllowedActions
		{
			get
			{
				return this._AllowedActions;
			}
			set
			{
				_AllowedActions = value;
			}
		}

		public bool CalculationsAllowed
		{
			get
			{
				return this._CalculationsAllowed;
			}
			set
			{
				this._CalculationsAllowed = value;
			}
		}

		public bool ChartsAllowed
		{
			get
			{
				return this._ChartsAllowed;
			}
			set
			{
				this._ChartsAllowed = value;
			}
		}

		public bool CubAllowed
		{
			get
			{
				return this._CubAllowed;
			}
			set
			{
				this._CubAllowed = value;
			}
		}

		public string DBVersion
		{
			get
			{
				return this._DBVersion;
			}
			set
			{
				this._DBVersion = value;
			}
		}

		public DefaultSetting DefaultSettings
		{
			get
			{
				return this._DefaultSettings;
			}
			set
			{
				this._DefaultSettings = value;
			}
		}

		public bool DrillthroughAllowed
		{
			get
			{
				return this._DrillthroughAllowed;
			}
			set
			{
				this._DrillthroughAllowed = value;
			}
		}

		/// <summary>
		/// Filled from drillthroughMaxRows, which must be a non-null int column.
		/// </summary>
		public int DrillthroughMaxRows
		{
			get
			{
				return this._DrillthroughMaxRows;
			}
			set
			{
				this._DrillthroughMaxRows = value;
			}
		}

		public OlapFramework.Common.ExportsAllowed ExportsAllowed
		{
			get
			{
				return this._ExportsAllowed;
			}
			set
			{
				this._ExportsAllowed = value;
			}
		}

		public bool HideDesigners
		{
			get
			{
				return this._HideDesigners;
			}
			set
			{
				this._HideDesigners = value;
			}
		}

		public string Login
		{
			get
			{
				return this._Login;
			}
			set
			{
				this._Login = value;
			}
		}

		/// <summary>
		/// Filled from the loginID column, separate from UserID, which comes from usrID.
		/// </summary>
		public int LoggedUserID
		{
			get
			{
				return this._LoggedUserID;
			}
			set
			{
				this._LoggedUserID = value;
			}
		}

		public bool NRPAllowed
		{
			get
			{
				return this._NRPAllowed;
			}
			set
			{
				this._NRPAllowed = value;
			}
		}

		/// <summary>
		/// Filled from the urlReportActionsAllowed result column.
		/// </summary>
		public bool OlapActionsAllowed
		{
			get
			{
				return this._OlapActionsAllowed;
			}
			set
			{
				this._OlapActionsAllowed = value;
			}
		}

		public bool PagesAllowed
		{
			get
			{
				return this._PagesAllowed;
			}
			set
			{
				this._PagesAllowed = value;
			}
		}

		public bool PrintAllowed
		{
			get
			{
				return this._PrintAllowed;
			}
			set
			{
				this._PrintAllowed = value;
			}
		}

		/// <summary>
		/// False whenever the result column is DBNull, because UserInfoGet substitutes false in
		/// that case.
		/// </summary>
		public bool ReplaceSpaceWithNBSP
		{
			get
			{
				return this._ReplaceSpaceWithNBSP;
			}
			set
			{
				this._ReplaceSpaceWithNBSP = value;
			}
		}

		public string Role
		{
			get
			{
				return this._Role;
			}
			set
			{
				this._Role = value;
			}
		}

		public bool SchedulesAllowed
		{
			get
			{
				return this._SchedulesAllowed;
			}
			set
			{
				this._SchedulesAllowed = value;
			}
		}

		public string ServerInstance
		{
			get
			{
				return this._ServerInstance;
			}
			set
			{
				this._ServerInstance = value;
			}
		}

		public int UserID
		{
			get
			{
				return this._UserID;
			}
			set
			{
				this._UserID = value;
			}
		}

		public string UserNameFirst
		{
			get
			{
				return this._UserNameFirst;
			}
			set
			{
				this._UserNameFirst = value;
			}
		}

		public string UserNameLast
		{
			get
			{
				return this._UserNameLast;
			}
			set
			{
				this._UserNameLast = value;
			}
		}

		public UserStatus UserStatus
		{
			get
			{
				return this._UserStatus;
			}
			set
			{
				this._UserStatus = value;
			}
		}

		public bool WriteBackAllowed
		{
			get
			{
				return this._WriteBackAllowed;
			}
			set
			{
				this._WriteBackAllowed = value;
			}
		}
		#endregion
	}
	#endregion

	#region UserParameterClass

	/// <summary>
	/// Editable, logged record stored in tblParams with prmID as key; the SQL property holds query
	/// text that produces lookup id/caption rows.
	/// </summary>
	[Serializable()]
	[DBTable("tblParams", "prmID")]
	public class UserParameterClass : BATLoggedBOBase
	{
		#region Fields

		private string _Name;
		private string _Notes;
		private string _SQL;

		#endregion

		#region Constructor

		/// <summary>
		/// These procedure names are what the base class uses to delete, select and update this
		/// record.
		/// </summary>
		public UserParameterClass(int aID) : base(aID)
		{
			this.DeleteSP = "sprUserParameter_Delete";
			this.SelectSP = "sprUserParameter_Select";
			this.UpdateSP = "sprUserParameter_Update";
		}

		#endregion

		#region SP Methods

		/// <summary>
		/// Lists the users bound to this parameter, keyed by this.ID, and returns the first result
		/// table.
		/// </summary>
		public DataTable DataTableBoundUsers()
		{
			DBParameterCollection lParameters = new DBParameterCollection(1);

			lParameters.Add("@prmID", this.ID);
			return (DataTable)DataPortableBusinessObject.DataSetGet("sprUserParameter_SelectBoundUsers", CommandType.StoredProcedure, lParameters).Tables[0];
		}

		/// <summary>
		/// Sends the in-memory SQL together with the ID, so edits not yet saved are already part of
		/// the query.
		/// </summary>
		public DataTable DataTableMissingIDBoundToUsersGet()
		{
			DBParameterCollection lParameters = new DBParameterCollection(2);

			lParameters.Add("@prmID", ID);
			lParameters.Add("@SQL_ID_Caption", SQL);
			return (DataTable)DataPortableBusinessObject.DataSetGet("sprUserParameter_SelectMissingIDCaptionBoundToUsers", CommandType.StoredProcedure, lParameters).Tables[0];
		}

		/// <summary>
		/// Runs this parameter's own SQL text through the overload below.
		/// </summary>
		public DataTable DataTableSQLExecutionGet()
		{
			return this.DataTableSQLExecutionGet(this.SQL);
		}

		public DataTable DataTableSQLExecutionGet(string aSQL)
		{
			// The text runs as CommandType.Text with an empty parameter collection; a statement
			// that returns no result set gives null.
			DataSet lDS = DataPortableBusinessObject.DataSetGet(aSQL, CommandType.Text, new DBParameterCollection());

			if (lDS.Tables.Count > 0)
			{
				return lDS.Tables[0];
			}
			return null;
		}

		/// <summary>
		/// Gets the parameter lookups, if aSQL is empty, uses ID instead.
		/// </summary>
		/// <param name="aReportUserID">The report user ID.</param>
		/// <returns></returns>
		public NameValueCollectionEx ParameterLookupsGet(int aReportUserID)
		{
			// Instance form of the static overload, using this record's ID as the parameter ID.
			return ParameterLookupsGet(this.ID, aReportUserID);
		}


		/// <summary>
		/// Gets the parameter lookups, if aSQL is empty, uses aParameterID instead.
		/// </summary>
		/// <param name="aParameterID">The parameter ID.</param>
		/// <param name="aReportUserID">The report user ID.</param>
		/// <returns></returns>
		public static NameValueCollectionEx ParameterLookupsGet(int aParameterID, int aReportUserID)
		{
			DBParameterCollection lParameters = new DBParameterCollection(2);

			lParameters.Add("@upl_prmID", aParameterID);
			lParameters.Add("@upl_rusrID", aReportUserID);

			NameValueCollectionEx lLookups = new NameValueCollectionEx();
			// Tables[0] requires the procedure to return at least one result set.
			DataTable lParametersDT = DataPortableBusinessObject.DataSetGet("sprUserParameter_ParametersSelect", CommandType.StoredProcedure, lParameters).Tables[0];

			foreach (DataRow lRow in lParametersDT.Rows)
			{
				// Rows are skipped when column 0 or column 1 is null; the values are then read by
				// the names "id" and "caption", so those two columns are expected to be in
				// positions 0 and 1.
				if (!lRow.IsNull(0) && !lRow.IsNull(1))
				{
					// Both values are turned into strings with ToString, so an id of 7 is stored
					// as "7".
					lLookups.Add(lRow["id"].ToString(), lRow["caption"].ToString());
				}
			}
			return lLookups;
		}


		/// <summary>
		/// Updates the parameter's dynamic lookups.
		/// </summary>
		public void ParameterLookupsUpdate()
		{
			// Sends the current ID and SQL to the dynamic-lookup procedure; it runs as a
			// non-query, and any result is discarded.
			DBParameterCollection lParameters = new DBParameterCollection(2);

			lParameters.Add("@ID", this.ID);
			lParameters.Add("@SQL", this.SQL);
			DataPortableBusinessObject.NonQueryExecute("sprUserParameter_UpdateDynamicLookup", CommandType.StoredProcedure, lParameters);
		}

		#endregion

		#region Properties

		/// <summary>
		/// Declared as required, with at most 255 characters, and mapped to prmName.
		/// </summary>
		[DBField("prmName"), AllowNull(false), MaxLength(255)]
		public string Name
		{
			get
			{
				return this._Name;
			}
			set
			{
				this._Name = value;
			}
		}

		/// <summary>
		/// Optional notes mapped to prmNotes, with at most 1024 characters.
		/// </summary>
		[DBField("prmNotes"), MaxLength(1024)]
		public string Notes
		{
			get
			{
				return this._Notes;
			}
			set
			{
				this._Notes = value;
			}
		}

		/// <summary>
		/// Declared as required, with at most 2048 characters; the same text is executed by
		/// DataTableSQLExecutionGet and passed to the lookup and missing-ID procedures.
		/// </summary>
		[DBField("prmSQL_ID_Caption"), AllowNull(false), MaxLength(2048)]
		public string SQL
		{
			get
			{
				return this._SQL;
			}
			set
			{
				this._SQL = value;
			}
		}
		#endregion
	}
	#endregion

	#region UserParametersClass

	/// <summary>
	/// Collection whose items are typed as UserParameterClass and loaded through
	/// sprUserParameters_SelectAll.
	/// </summary>
	[Serializable]
	public class UserParametersClass : BATBusinessCollectionBase
	{
		#region Constructor

		public UserParametersClass() : base(typeof(UserParameterClass))
		{
			this.SelectSP = "sprUserParameters_SelectAll";
		}

		#endregion
	}
	#endregion
}
