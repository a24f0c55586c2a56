/*
 * Represents one report version row: its notes, cube, version number, parent report, schedule
 * count, status and sub-select flag. The constructor assigns the select, update, delete and
 * deleted-check stored procedures. Instance methods create calculated-member and report-page
 * objects for a version. The static ReportPermissionCheck runs a scalar permission procedure with
 * the user, the version and a restriction setting, adds a pre-execute Active Directory groups
 * action, and turns the scalar into a bool. SchedulesInfo builds display text from the schedule
 * count using a resource template.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using FrameworkBase.Business;
using FrameworkBase.Business.Attributes;
using FrameworkBase.Utils;
using FrameworkBase;
using LorsaZo.Business.Interface;
using LorsaZo.Business;
using LorsaZo.Business.PreFetchActions;
using LorsaZo.Windows.Forms;


namespace LorsaZo.Business
{
    /// <summary>
    /// Implements report version (<see cref="IReportVersion"/> interface), stores version related methods.
    /// </summary>
    [Serializable]
    [DBTableAttribute("tblReportVersions", "rverID")]
    public class ReportVersionClass : BATLoggedBOBase, IReportVersion
    {
        #region Declarations
        private string _Notes;
        private int _CubeID;
        private int _Number;
        private int _ReportID;
        private int _SchedulesCount;
        private ReportVersionStatus _Status;
        private bool _SubSelect;
        #endregion
		#region Constructors
		public ReportVersionClass(int aID) : base (aID)
		{
            this.DeletedCheckSP = "sprReportVersion_DeletedCheck";
			this.DeleteSP = "sprReportVersion_Delete";
			this.SelectSP = "sprReportVersion_Select";
			this.UpdateSP = "sprReportVersion_Update";
		}
        #endregion
        #region Methods
        /// <summary>
        /// Returns Calculated measure object. Is used for calculated measures retrieving and etc.
        /// </summary>
        /// <param name="aIsCustom">Is user defined (created by a user who has view full model access).</param>
        /// <param name="aUserID">aUserID</param>
        public ICalculatedMembers CalculatedMembersGet(bool aIsCustom, int aUserID)
        {
            // Uses the stored _CubeID together with this object's ID, so CubeID should be loaded
            // first; an instance whose CubeID was never set passes 0.
            return new CalculatedMembersClass(_CubeID, this.ID, aIsCustom, aUserID);
        }

        /// <summary>
        /// The page set is chosen by the aReportVersion argument, not by this instance's ID.
        /// </summary>
        public IReportPages ReportPagesGet(int aReportVersion)
        {
            return new ReportPagesClass(aReportVersion);
        }
        public IReportPages ReportPagesGet(int aReportVersion, int aActiveUser)
        {
            return new ReportPagesClass(aReportVersion, aActiveUser);
        }
        /// <summary>
        /// aReportUser must not be null, because its members are read directly before the other
        /// overload runs.
        /// </summary>
        public static bool ReportPermissionCheck(ReportUserClass aReportUser, int aReportVersionID)
        {
            return ReportPermissionCheck(aReportUser.ID, aReportUser.IsBindedToWindowsAccount, aReportUser.WindowsLogin, aReportUser.WindowsDomain, aReportVersionID);
        }
        public static bool ReportPermissionCheck(int aReportUserID, bool aIsBindedToWindowsAccount, string aWindowsLogin, string aWindowsDomain, int aReportVersionID)
        {
            // The capacity of 3 matches the three parameters added below.
            DBParameterCollection lParams = new DBParameterCollection(3);
            lParams.Add("@rusrID", aReportUserID);
            lParams.Add("@rverID", aReportVersionID);
            lParams.Add("@showAll", MideLia.Restrictions.CustomAccessToReportsRestricted);
            // A user not bound to a Windows account still gets an action, built with null login
            // and domain, so both branches make the same call.
            ADGroupsPreFetchAction lADGroups = aIsBindedToWindowsAccount ? new ADGroupsPreFetchAction(aWindowsLogin, aWindowsDomain) : new ADGroupsPreFetchAction(null, null);
            object execRes = DataPortableBusinessObject.ScalarExecute("sprRM_ReportTreeItems_ReportPermissionCheck", System.Data.CommandType.StoredProcedure, lParams, null, new IPreExecuteAction[] { lADGroups });
            // A null scalar or 0 means denied; any other integer grants access. For example, 1
            // gives true. The scalar is unboxed as int.
            if (execRes == null || (int)execRes == 0) { return false; }
            else { return true; }
        }
        #endregion
        #region Properties
        [MaxLength(1024)]
        [DBFieldAttribute("rverNotes")]
        public string Notes
        {
            get {return _Notes;}
            set 
            {
                _Notes = value;
            }
        }
        /// <summary>
        /// Id of a cube that has been used by report version.
        /// </summary>
        [AllowNull(false)]
        [DBFieldAttribute("rver_cubeID")]
        public int CubeID
        {
            get { return _CubeID; }
            set
            {
                _CubeID = value;
            }
        }
        [AutoGenerated(true)]
        [DBFieldAttribute("rverNumber")]
        [Updatable(UpdateType.None)]
        public int Number
        {
            get { return _Number; }
            set 
            { 
                _Number = value;
            }
        }
        [AllowNull(false)]
        [DBFieldAttribute("rver_rptID")]
        public int ReportID
        { 
            get { return _ReportID;}
            set 
            {
                _ReportID = value;
            }
        }
        /// <summary>
        /// Count of schedules, used by a report version.
        /// </summary>
        [Updatable(UpdateType.None)]
        [DBFieldAttribute("rverSchedulesCount")]
        public int SchedulesCount
        {
            get { return _SchedulesCount; }
            set
            {
                _SchedulesCount = value;
            }
        }
        /// <summary>
        /// Information about a report version, used by a schedule.
        /// </summary>
        public string SchedulesInfo
        {
            get 
            {
                // Zero or negative counts give an empty string. A count of 3 formats the resource
                // template with 3.
                if (_SchedulesCount <= 0)
				{
                    return String.Empty;
                }
                else
                {
                    // The wording lives in the resource key inside base.ResourceAssembly, not in
                    // code.
                    return ResourceUtils.StringFormat(base.ResourceAssembly, "ReportVersionClass_ScheduleInfo_Template", _SchedulesCount);
                }              
            }
        }
        /// <summary>
        /// Version status.
        /// </summary>
        [AllowNull(false)]
        [DBFieldAttribute("rverStatus")]
        [DefaultValue(ReportVersionStatus.rvsActive)]
        public ReportVersionStatus Status
        {
            // DefaultValue from System.ComponentModel does not assign _Status by itself; until it
            // is set or loaded, the field holds the enum's zero value.
            get { return _Status; }
            set
            {
                _Status = value;
            }
        }
        [AllowNull(false)]
        [Updatable(UpdateType.None)]
        [DBFieldAttribute("rverSubSelect")]
        public bool SubSelect
        {
            get { return _SubSelect; }
            set
            {
                _SubSelect = value;
            }
        }
        #endregion
    }
}
