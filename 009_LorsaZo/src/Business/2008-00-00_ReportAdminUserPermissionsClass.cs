/*
 * Maps rows of tblReportAdminUserPermissions, keyed by raup_ausrID, to objects holding the report
 * they refer to, and loads a list of them through stored procedures. The collection builds
 * ReportAdminUserPermissionClass items, and the report-ID constructor narrows the select with
 * @raup_rptID.
 */
using System;
using System.Security.Permissions;

using FrameworkBase.Business.Attributes;

namespace LorsaZo.Business
{
	#region ReportAdminUserPermissionClass

	[Serializable()]
	[DBTable("tblReportAdminUserPermissions", "raup_ausrID")]
	public class ReportAdminUserPermissionClass : BATNonEditableBOBase
	{
		#region Fields
		private int															_ReportID;
		#endregion

		#region Constructors
		public ReportAdminUserPermissionClass(int aID) : base (aID)
		{
			this.UpdateSP								= "sprReportAdminUserPermission_Update";
		}
		#endregion

		#region Properties
		[DBField("raup_rptID")]
		[AllowNull(false)]		
		public int ReportID
		{
			get { return this._ReportID; }
			set { this._ReportID = value; }
		}
		#endregion
	}
	#endregion

	#region ReportAdminUserPermissionsClass

	[Serializable()]
	public class ReportAdminUserPermissionsClass : BATBusinessCollectionBase
	{
		#region Constructors
		public ReportAdminUserPermissionsClass() : base(typeof (ReportAdminUserPermissionClass))
		{
			this.DeleteSP = "sprReportAdminUserPermissions_DeleteAll";
			this.SelectSP = "sprReportAdminUserPermissions_SelectAll";
		}

		public ReportAdminUserPermissionsClass(int aReportID) : this()
		{
			// Runs after this() has set the select and delete procedure names; the parameterless
			// constructor adds no report filter.
			Params.Add("@raup_rptID", aReportID);
		}
		#endregion
	}
	#endregion
}
