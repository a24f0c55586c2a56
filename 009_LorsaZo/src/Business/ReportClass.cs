/*
 * Maps a report row in tblReports and extends the framework's fetch and save steps. A fetch adds
 * the requesting user's ID to the select call. Saving a new report also queues the insert of its
 * first child record, a ReportVersionClass for rtReport or a ReportUrlClass for rtUrl, with the
 * child's key linked to the report's own command. ReportAdminPermissionCheck runs a scalar stored
 * procedure for the active user. The properties map report columns through attributes, and some of
 * them are marked Updatable for insert only.
 */
using System;
using System.Collections;
using System.Data;
using System.Data.SqlClient;
using System.Collections.Generic;

using FrameworkBase;
using FrameworkBase.Business;
using FrameworkBase.Business.Attributes;
using FrameworkBase.Business.DataPortal;

using LorsaZo.Business.Interface;
using LorsaZo.Windows.Forms;


namespace LorsaZo.Business
{
	#region ReportClass
	[Serializable]
	[DBTable("tblReports", "rptID")]
	public class ReportClass : BATLoggedBOBase, IReport
	{

		#region Fields
		private bool		_AllowEdit						= true;
		private bool		_AllowView						= true;
		private bool		_CanAdminUserEdit;
		private int			_CubeID;
		/// <summary>
		/// Nullable so FetchProcessBegin can tell whether a user ID was set. The one-argument
		/// constructor sets it to the active user, and the two-argument constructor overrides it.
		/// </summary>
		private int?		_userID							= null;
		private int			_FolderID;
		private string		_Name;
		/// <summary>
		/// Not serialized, so a deserialized copy has no pending version; UpdateProcessBegin also
		/// resets it at the start of every save.
		/// </summary>
		[NonSerialized]
		private ReportVersionClass _NewReportVersion;
		private string		_Notes;
		private int			_OwnerID;
		private string		_OwnerName;
		private ReportStatus	_Status;
		private ReportType	_Type;
		private string		_pContent;
		#endregion

		#region Constructors
		public ReportClass(int aID) : base(aID)
		{
			this.SelectSP		= "sprReport_Select";
			this.UpdateSP		= "sprReport_Update";
			this.DeleteSP		= "sprReport_Delete";
			// Sets both the requesting user and the owner to MideLia.ActiveUserID; the
			// two-argument constructor then replaces only the requesting user.
			_userID				= (_OwnerID = MideLia.ActiveUserID);
		}

		public ReportClass(int aReportID, int aUserID) : this(aReportID)
		{
			_userID				= aUserID;
		}
		#endregion
	    #region DataPortalParametersGet

		protected override DataPortalParameter[] FetchProcessBegin()
		{
			DataPortalParameter[]		lResult;

			lResult = base.FetchProcessBegin();
			// Only the first command gets @userID. An empty array, or a missing user ID, passes
			// the base commands through unchanged.
			if (lResult.Length > 0)
				if (_userID.HasValue)
					lResult[0].DBParameters.Add(new DBParameter("@userID", _userID.Value));

			return lResult;
		}
		protected override DataPortalParameter[] UpdateProcessBegin(out int aIndex)
		{
			ArrayList					lResult;

			lResult = new ArrayList();
			// The base returns aIndex, which marks the report's own command inside lResult; the
			// @InitID check below reads that command.
			lResult.AddRange(base.UpdateProcessBegin(out aIndex));
			// Cleared first, so after an update, a file-reference save or a URL save,
			// NewReportVersion stays null.
			this._NewReportVersion		= null;
			// Child commands are queued only for a new report whose own command has no @InitID
			// parameter.
			if (base.IsNew && !((DataPortalParameter)lResult[aIndex]).DBParameters.Contains("@InitID"))
			{
				IDataPortableObject		lDataPortableObject		= null;
				int						lDataPortalParameterIndex;

				switch (this.Type)
				{
					case ReportType.rtFileReference:
						{
							break;
						}
					case ReportType.rtReport:
						{
							// ReportID holds the unsaved report's ID here. The ForeignKeySet call
							// below ties @rver_rptID to the report's command at lResult[0].
							this._NewReportVersion				= new ReportVersionClass(-1);
							this._NewReportVersion.CubeID		= this.CubeID;
							this._NewReportVersion.ReportID		= this.ID;
							this._NewReportVersion.UserCreatedID		= this.UserCreatedID;
							lDataPortableObject					= this._NewReportVersion;
							DataPortalParameter[] lVersionParameters = lDataPortableObject.DataPortalParametersGet(DataPortalCommand.Update, out lDataPortalParameterIndex);
							lVersionParameters[0].ForeignKeySet("@rver_rptID", (DataPortalParameter)lResult[0]);
							lResult.AddRange(lVersionParameters);
							break;
						}
					case ReportType.rtUrl:
						{
							// Copies the report's Content into the URL record. Unlike the version,
							// this object is not kept on the report after the save.
							lDataPortableObject					= new ReportUrlClass(-1);
							((ReportUrlClass)lDataPortableObject).ReportID	= this.ID;
							((ReportUrlClass)lDataPortableObject).Content	= this.Content;
							((ReportUrlClass)lDataPortableObject).UserCreatedID = this.UserCreatedID;
							DataPortalParameter[] lUrlParameters = lDataPortableObject.DataPortalParametersGet(DataPortalCommand.Update, out lDataPortalParameterIndex);
							lUrlParameters[0].ForeignKeySet("@rurl_rptID", (DataPortalParameter)lResult[0]);
							lResult.AddRange(lUrlParameters);
							break;
						}
				}
			}

			// The report's commands come first and the child commands follow, so each child's
			// foreign-key link refers to an earlier command.
			return (DataPortalParameter[])lResult.ToArray(FrameworkBaseDefs.TYPE_DATA_PORTAL_PARAMETER);
		}
		#endregion
		#region StorageProcedure Invoke
		
		/// <summary>
		/// Checks against MideLia.ActiveUserID, not the user given to the constructor. A null
		/// scalar yields 0, and any other result is unboxed as an int.
		/// </summary>
		public int ReportAdminPermissionCheck()
		{
			DBParameterCollection lDBParameterCollection = new DBParameterCollection(2);
			lDBParameterCollection.Add("@rptID", this.ID);
			lDBParameterCollection.Add("@userID", MideLia.ActiveUserID);
			object lResult = ScalarExecute("sprReport_AdminPermissionCheck", CommandType.StoredProcedure, lDBParameterCollection);
			if (lResult == null)
				return 0;
			else		
				return (int) lResult;
		}
		#endregion
		#region Properties
		/// <summary>
		/// Has no DBField attribute, unlike the mapped properties; for new URL reports
		/// UpdateProcessBegin copies it into the ReportUrlClass record.
		/// </summary>
		public string Content
		{
			get { return _pContent; }
			set { _pContent = value; }
		}
		/// <summary>
		/// Passes MideLia.DrillthroughMaxRows straight through; the value is not stored on the
		/// report.
		/// </summary>
		public int DrillThroughMaxRows
		{
			get { return MideLia.DrillthroughMaxRows; }
		}		
		[AllowNull(false)]
		[DBField("rptAllowEdit")]
		[DBFieldType(DbType.Boolean)]
		public bool AllowEdit
		{
			get { return _AllowEdit; }
			set { _AllowEdit = value; }
		}
		[AllowNull(false)]
		[DBFieldType(DbType.Boolean)]
		[DBField("rptAllowView")]
		public bool AllowView
		{
			get { return _AllowView; }
			set { _AllowView = value; }
		}
		[AllowNull(false)]
		[Updatable(UpdateType.Insert)]
		[DBField("CanAdminUserEdit")]
		[DBFieldType(DbType.Boolean)]
		public bool CanAdminUserEdit
		{
			get { return _CanAdminUserEdit; }
			set { _CanAdminUserEdit = value; }
		}
		[DBField("rpt_cubeID")]
		[AllowNull(false)]
		[Updatable(UpdateType.Insert)]
		public int CubeID
		{
			get { return _CubeID; }
			set { _CubeID = value; }
		}
		[DBField("rpt_rpfID")]
		[AllowNull(false)]
		public int FolderID
		{
			get { return _FolderID; }
			set { _FolderID = value; }
		}
		[MaxLength(255)]
		[DBField("rptName")]
		[AllowNull(false)]
		public string Name
		{
			get { return _Name; }
			set { _Name = value; }
		}
		public ReportVersionClass NewReportVersion { get { return _NewReportVersion; } }
		[MaxLength(1024)]
		[DBField("rptNotes")]		
		public string Notes
		{
			get { return _Notes; }
			set { _Notes = value; }
		}
		[AllowNull(false)]
		[DBField("rptOwnerID")]
		public int OwnerID
		{
			get { return _OwnerID; }
			set { _OwnerID = value; }
		}
		[AllowNull(false)]
		[DBField("rptOwnerName")]
		[MaxLength(255)]
		[Updatable(UpdateType.Insert)]
		public string OwnerName
		{
			get { return _OwnerName; }
			set { _OwnerName = value; }
		}
		[DBField("rptStatus")]
		[AllowNull(false)]
		public ReportStatus Status
		{
			get { return _Status; }
			set { _Status = value; }
		}
		[AllowNull(false)]
		[DBField("rptType")]
		public ReportType Type
		{
			get { return _Type; }
			set { _Type = value; }
		}
		#endregion				
	}
	#endregion
}
